/*
 * Shows a background sprite for the current game mode, or cycles through a fixed list. Turns the
 * BGM AudioSource on or off when STD.I.OPTION_BGM changes. Enlarges the in-game camera on tall
 * 720-wide screens.
 */
using UnityEngine;

public class BGCollecter : MonoBehaviour
{

	public Sprite[] bgs;
	public Sprite[] classicBackgrounds;
	public Sprite[] stageBackgrounds;
	public Sprite[] pvpBackgrounds;

	public SpriteRenderer Renderer;		//렌더러

	private AudioSource m_target;		//bgm
	/// <summary>
	/// Starts true, so if BGM is already on at start, Switcher leaves the AudioSource as it is.
	/// </summary>
	private bool m_beforState = true;	//이전 상태

    public Camera ingameCam;
    public UIWidget screenWidget;
    public float bgscale;

	void Start()
	{
		// Must be fetched before Switcher, which uses m_target.
		m_target = GetComponent<AudioSource>();
		Switcher();		//초기검사
		//배경색을 바꿔준다.
		Debug.Log("RandomBackground");
		RandomBackground();

	}

	//사운드조정
	void Update()
	{
		Switcher();		//상태검사

        // Example: a 720×1440 widget gives bgscale 1.125, so the orthographic size becomes 5.625.
        // Heights of 1280 or less give bgscale 1 and size 5.
        if (screenWidget.width == 720 && bgscale != screenWidget.height / 1280.0f)
        {
            if (screenWidget.width == 720 && screenWidget.height > 1280)
            {
                bgscale = screenWidget.height / 1280.0f;
            }
            else
            {
                bgscale = 1.0f;
            }

            ingameCam.orthographicSize = bgscale * 5;
        }
        // Keeps bgscale from staying at zero when the widget width is not 720.
        if (bgscale == 0)
        {
            bgscale = 1.0f;
        }
	}

	//배경음 설정에 맞춰 AudioSource를 켜고 끈다.
	void Switcher()
	{
		//BGM 상태의 변화가 없다면 패스
		if (STD.I.OPTION_BGM == m_beforState)
			return;

		//체크, 최신화
		m_beforState = STD.I.OPTION_BGM;

		//상태번경
		m_target.enabled = m_beforState;

		//같다면
		if (m_target.enabled)
		{
			m_target.Play();
			m_target.loop = true;
		}

		//다르다면
		else
		{
			m_target.Stop();
		}
	}

	public void BGLotto()
	{
		int nextBg = Singleton<PlayerManager>.Instance.bgKind;
		// Moves to the next index and wraps around. Example: with 3 sprites, bgKind 2 becomes 0.
		nextBg = ((nextBg + 1) % bgs.Length);
		Renderer.sprite = bgs[nextBg];   //스프라이트 랜더러 타입
		Singleton<PlayerManager>.Instance.bgKind = nextBg;
	}

	//모드마다 배경색을 다르게 셋
	public void RandomBackground()
	{
		// Random.Range with ints excludes the upper bound, so each index stays inside its array.
		// Modes other than these three leave the sprite unchanged.
		if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.STAGE)
		{
			int nextBg = UnityEngine.Random.Range(0, stageBackgrounds.Length);
        	Renderer.sprite = stageBackgrounds[nextBg];		
		}
        if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.CLASSIC)
		{
			int nextBg = UnityEngine.Random.Range(0, classicBackgrounds.Length);
        	Renderer.sprite = classicBackgrounds[nextBg];		
		}
        if(Singleton<BlockManager>.Instance.NowMode == BlockManager.GameMode.PVP)
		{
			int nextBg = UnityEngine.Random.Range(0, pvpBackgrounds.Length);
        	Renderer.sprite = pvpBackgrounds[nextBg];		
		}
	}
}
