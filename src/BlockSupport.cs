/*
 * Hands the inspector-assigned prefabs, colors, sprites, sounds and UI references to the
 * BlockManager singleton when the scene starts, and sets BlockManager.nowMap. The map is chosen by
 * PlayerManager.furtureStage, and the map tables are loaded through DataManager on demand before
 * MapDataManager.data is indexed. This component's own transform becomes the parent for blocks.
 * The public inited flag turns true only after every assignment in Start is done, so other code
 * can poll it.
 */
using UnityEngine;

public class BlockSupport : MonoBehaviour {

    public GameObject holderSample;
    public GameObject adderSample;
    public GameObject beamSample;
    public GameObject beamoxSample;
    public GameObject bellSample;
    public GameObject boomSample;
    public GameObject clearInfoObject;
    public GameObject waveInfoObject;
    public GameObject StageInfoObject;
    public GameObject ExplosionSample;

    public GameObject[] blockSamples;
    public Color[] stepColor;
    public Sprite[] triSprite;
    public AudioClip[] blockBells;
    public UILabel scoreText;
    public GameObject clearStagePopup;
    public GameObject clearEffect;
    public GameObject nuRecordEffect;

    public GameObject beamExSample;
    public GameObject beamExBoxSample;
    public int startStage;
    public bool inited;
    // Use this for initialization
    void Start () {
        Singleton<BlockManager>.Instance.clearInfoObject = clearInfoObject;
        Singleton<BlockManager>.Instance.stageInfoObject = StageInfoObject;
        Singleton<BlockManager>.Instance.waveInfoObject = waveInfoObject;
        Singleton<BlockManager>.Instance.holderSample = holderSample;
        Singleton<BlockManager>.Instance.adderSample = adderSample;
        Singleton<BlockManager>.Instance.beamSample = beamSample;
        Singleton<BlockManager>.Instance.beamoxSample = beamoxSample;
        Singleton<BlockManager>.Instance.bellSample = bellSample;
        Singleton<BlockManager>.Instance.boomSample = boomSample;
        Singleton<BlockManager>.Instance.stepColor = stepColor;
        Singleton<BlockManager>.Instance.blockSamples = blockSamples;
        Singleton<BlockManager>.Instance.triSprite = triSprite;
        Singleton<BlockManager>.Instance.blockBells = blockBells;
        Singleton<BlockManager>.Instance.scoreText = scoreText;
        Singleton<BlockManager>.Instance.startStage = startStage;
        Singleton<BlockManager>.Instance.ExplosionSample = ExplosionSample;
        Singleton<BlockManager>.Instance.beamExBoxSample = beamExBoxSample;
        Singleton<BlockManager>.Instance.beamExSample = beamExSample;
        
        // A value of -1 or lower means no stage is chosen, and nowMap is set to null.
        if ( Singleton<PlayerManager>.Instance.furtureStage > -1 )
        {
            // Table_Load fills MapDataManager.data and returns at once if it already ran, so a
            // repeat call here is harmless.
            if ( !Singleton<MapDataManager>.Instance.loaded )
                Singleton<DataManager>.Instance.Table_Load();

            // The index counts maps across all map files in Map0, Map1 order, not file numbers: if
            // Map0 holds three maps, furtureStage 3 picks the first map of Map1. It must be below
            // data.Count.
            Singleton<BlockManager>.Instance.nowMap = Singleton<MapDataManager>.Instance.data[Singleton<PlayerManager>.Instance.furtureStage];
        }
        else
        {
            Singleton<BlockManager>.Instance.nowMap = null;
        }
        Singleton<BlockManager>.Instance.clearStagePopup = clearStagePopup;
        Singleton<BlockManager>.Instance.clearEffect = clearEffect;
        Singleton<BlockManager>.Instance.nuRecordEffect = nuRecordEffect;
        Singleton<BlockManager>.Instance.blockParent = transform;
        inited = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
