using UnityEngine;

/// <summary>
/// Trades stage money at fixed rates, with better rates for larger amounts. The ratio of the second
/// figure to the first rises from 0.5 at 10, to 0.6 at 100, to 0.75 at 1000. Each button does
/// nothing when the balance is below its amount. Otherwise it passes both figures to
/// PlayerManager.ExchangeStageMoney.
/// </summary>
public class ExchangeUI : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Exchange_10_to_5()
	{
		if(Singleton<PlayerManager>.Instance.stageMoney < 10) return;
		
		Singleton<PlayerManager>.Instance.ExchangeStageMoney(10, 5);
	}
	
	public void Exchange_50_to_27()
	{
		if(Singleton<PlayerManager>.Instance.stageMoney < 50) return;

		Singleton<PlayerManager>.Instance.ExchangeStageMoney(50, 27);
	}
	
	public void Exchange_100_to_60()
	{
		if(Singleton<PlayerManager>.Instance.stageMoney < 100) return;

		Singleton<PlayerManager>.Instance.ExchangeStageMoney(100, 60);
	}
	
	public void Exchange_500_to_325()
	{
		if(Singleton<PlayerManager>.Instance.stageMoney < 500) return;

		Singleton<PlayerManager>.Instance.ExchangeStageMoney(500, 325);
	}
	
	public void Exchange_1000_to_750()
	{
		if(Singleton<PlayerManager>.Instance.stageMoney < 1000) return;

		Singleton<PlayerManager>.Instance.ExchangeStageMoney(1000, 750);
	}
}
