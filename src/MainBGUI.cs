/*
 * Plays the background music and picks the background art. Start plays the AudioSource on loop if
 * one is present, then syncs it with the BGM option through Switcher and calls BGLotto. BGLotto
 * moves the stored background index on by one and loads that sprite, then reads two optional
 * scripts from it. "backsize" stretches a second sprite over the screen (bgtype 1), and
 * "backcolor" sets the camera colour (bgtype 2). Update keeps the music in step with the option
 * and, for bgtype 1, rescales the stretched sprite each frame.
 */
using UnityEngine;

public class MainBGUI : MonoBehaviour
{
	public string[] BGname;
	public AF_SPRITE_ANI main;
	public AF_SPRITE_ANI nemo;
	public Camera cameraBG;
	
	private AudioSource m_target;
    /// <summary>
    /// This starts true, so Switcher acts on its first call only when the BGM option is off.
    /// </summary>
    private bool m_beforState = true;
	
	public UIWidget screenWidget;
	int bgtype;
	
	int graWidth;
	int graHeight;
	// Use this for initialization
	void Start ()
	{
		m_target = GetComponent<AudioSource>();
        if (m_target == null)
        {
            // Without an AudioSource, the component disables itself before BGLotto runs, so the
            // background is left as it is.
            enabled = false;
            return;
        }
        if (m_target.enabled)
        {
            m_target.Play();
            m_target.loop = true;
        }
        Switcher();
        BGLotto();
	}
	// Update is called once per frame
	void Update () 
	{
        Switcher();
        
        if(bgtype==1)
        {
	        // The scale is screen size over graphic size. For example, a 720x1280 widget with a
	        // 360x640 graphic gives (2, 2).
	        nemo.transform.localScale = new Vector3((float)screenWidget.width / graWidth, (float)screenWidget.height / graHeight, 1f);
        }
	}
	 
    private void Switcher()
    {
        // The source is touched only when the option differs from the last state seen, so music is
        // not restarted every frame.
        if (STD.I.OPTION_BGM == m_beforState)
            return;

        m_beforState = STD.I.OPTION_BGM;
        m_target.enabled = m_beforState;
        if (m_target.enabled)
        {
            m_target.Play();
            m_target.loop = true;
        }
        else
        {
            m_target.Stop();
        }
    }
    
    void BGLotto()
    {
	    int value = Singleton<PlayerManager>.Instance.bgKind;
	    // The index cycles round the name list. With three names, a stored 2 becomes 0.
	    value = (value + 1) % BGname.Length;
	    string spriteFile = BGname[value]+".spb";
	    Singleton<PlayerManager>.Instance.bgKind = value;
	    main.SetSprite(spriteFile);
	    string script = string.Empty;
	    script=main.GetScript("backsize");
	    
	    if(!string.IsNullOrEmpty(script))
	    {
		    bgtype=1;
		    // The "backsize" script holds width and height as comma-separated ints.
		    graWidth=int.Parse(script.Split(',')[0]);
		    graHeight=int.Parse(script.Split(',')[1]);
		    
		    nemo.gameObject.SetActive(true);
		    
		    nemo.SetSprite(spriteFile);
		    nemo.SetAnimation("back");
		    nemo.transform.localScale = new Vector3((float)screenWidget.width / graWidth, (float)screenWidget.height / graHeight, 1);
	    }
	    else
	    {
		    nemo.gameObject.SetActive(false);
	    }
	    
	    script=main.GetScript("backcolor");
	    if(!string.IsNullOrEmpty(script))
	    {
		    // When both scripts are present, bgtype ends as 2, so Update stops rescaling the
		    // stretched sprite even though it stays active.
		    bgtype=2;
		    
		    // The "backcolor" script holds three 0–255 values separated by commas, which are
		    // divided by 255 for the camera colour.
		    int re = int.Parse(script.Split(',')[0]);
		    int gr = int.Parse(script.Split(',')[1]);
		    int bl = int.Parse(script.Split(',')[2]);
		    
		    cameraBG.backgroundColor = new Color(re/255f,gr/255f,bl/255f);
	    }
    }
	
	
}
