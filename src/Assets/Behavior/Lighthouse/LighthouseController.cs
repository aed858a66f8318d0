/*
 * Drives a rotating pair of lighthouse beams. Start caches child objects, clones the first beam as
 * a second, backward-facing one, then polls the pointer's aim status once a second. While lit,
 * Update turns the beam, either steadily or, in spot mode, slowing to a rest angle, and sets the
 * spotlight's facing and visibility per 45-degree sector. LightOn and LightOff switch beams, flare
 * and lamp together, and LightOn can snap the beam to the rest angle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LighthouseController : MonoBehaviour
{
    ////////////////////////////////////////
    //  設定可能なインスペクタ変数
    
    public Material     itsLampOffMaterial;
    public Material     itsLampOnMaterial;
    
    public PointerController    itsPointerController;
    
    ////////////////////////////////////////
    //  設定不能なインスペクタ変数
    
    private Transform   itsTransform;
    private Transform   itsBeamTransform;
    private Transform   itsLightTransform;
    private LineRenderer[]  itsRenderer;
    private Light       itsLight;
    private LighthouseFlareController   itsFlareController;
    
    private Light       itsLamp;
    private Renderer    itsLampRenderer;
    
    /// <summary>
    /// 0 is off and 1 is lit; Update and LightOff act only in phase 1, LightOn only in phase 0.
    /// </summary>
    private int         itsLightPhase;
    /// <summary>
    /// Last sector applied to the spotlight; -1 forces the next lit frame to reapply it.
    /// </summary>
    private int         itsBeamRegion;
    
    private bool        itsSpotMode;
    /// <summary>
    /// Defaults to 0, so outside spot mode the beam first accelerates from rest toward 36 degrees
    /// per second.
    /// </summary>
    private float       itsTurnSpeed;
    
    ////////////////////////////////////////
    //  初期化処理
    
    IEnumerator Start()
    {
        GameObject  theRendererObject   = null;
        Transform   theRendererTransform    = null;
        
        //  閉鎖条件用参照値の初期化
        
        itsTransform    = transform;
        
        itsBeamTransform    = itsTransform.Find("LighthouseBeam");
        itsLightTransform   = itsBeamTransform.Find("LighthouseSpotlight");
        
        itsRenderer             = new LineRenderer[2];
        theRendererTransform    = itsBeamTransform.Find("LighthouseBeam0");
        itsRenderer[0]          = theRendererTransform.GetComponent<LineRenderer>();
        
        // Set before cloning so the second beam copies the same width and fade.
        itsRenderer[0].startWidth   = 0.8f;
        itsRenderer[0].endWidth     = 4;
        
        itsRenderer[0].startColor   = new Color(1, 1, 1, 1);
        itsRenderer[0].endColor     = new Color(0.2f, 0.2f, 0.2f, 0);
        
        theRendererObject       = GameObject.Instantiate(theRendererTransform.gameObject, itsBeamTransform);
        theRendererObject.name  = "LighthouseBeam1";
        theRendererTransform    = theRendererObject.transform;
        
        // Two beams 180 degrees apart share one parent rotation.
        theRendererTransform.localEulerAngles   = Vector3.up * 180;
        itsRenderer[1]                          = theRendererTransform.GetComponent<LineRenderer>();
        
        itsLight            = itsLightTransform.GetComponent<Light>();
        itsFlareController  = itsBeamTransform.Find("LighthouseFlareLink").GetComponent<LighthouseFlareController>();
        
        itsLamp             = itsTransform.Find("LighthouseLamp").Find("LighthousePointlight").GetComponent<Light>();
        itsLampRenderer     = itsTransform.Find("LighthouseLamp").GetComponent<Renderer>();
        
        itsLightPhase   = 0;
        itsBeamRegion   = -1;
        
        itsSpotMode     = false;
        
        while(true)
        {
            // Spot mode can lag the pointer by up to one second.
            yield return new WaitForSeconds(1);
            
            itsSpotMode = itsPointerController.RefAimStatus();
        }
    }
    
    void Update()
    {
        float   theLocalEulerAngle  = 0;
        float   theAngleAbs         = 0;
        float   theNewRegion        = 0;
        
        if(itsLightPhase == 1)
        {
            //  更新条件の確認
            if (itsSpotMode)
            {
                // Maps yaw into [-90, 90) with zero at 50.75 or 230.75; for yaw 50.75,
                // 50.75+219.25=270, wrapped to 90, minus 90 gives 0.
                theLocalEulerAngle  = Mathf.Repeat((itsBeamTransform.localEulerAngles.y + 219.25f), 180) - 90;
                // Far from rest the speed is 36; inside (-18, 1) it is -2 times the offset, e.g.
                // -10 gives 20 and 0 gives 0, so the beam eases to rest.
                itsTurnSpeed        = (theLocalEulerAngle <= -18 || 1 <= theLocalEulerAngle) ? 36 : theLocalEulerAngle * -2;
            }
            else
                itsTurnSpeed   += (36 - itsTurnSpeed) * 0.5f * Time.deltaTime;
            
            //  回転値の算出
            itsBeamTransform.Rotate(Vector3.up * itsTurnSpeed * Time.deltaTime);
            // Wraps yaw into [-180, 180); yaw 50.75 gives 525.75, wrapped to 165.75, minus 180 is
            // -14.25.
            theAngleAbs = Mathf.Repeat((itsBeamTransform.localEulerAngles.y + 475), 360) - 180;
            // Sectors 0 to 3, and 4 only at exactly -180; -14.25 gives sector 0.
            theNewRegion    = Mathf.FloorToInt(Mathf.Abs(theAngleAbs) / 45);
            
            //  回転値の固定
            if (theNewRegion != itsBeamRegion)
            {
                Vector3 theLightAngles              = itsLightTransform.localEulerAngles;
                // Sectors 2 and up turn the spotlight to face backwards.
                theLightAngles.y                    = (theNewRegion >= 2) ? 180 : 0;
                itsLightTransform.localEulerAngles  = theLightAngles;
                // |2r-3| exceeds 2 only for sectors 0, 3 and 4, so the spotlight is hidden in
                // sectors 1 and 2.
                itsLight.enabled                    = (2 < Mathf.Abs(theNewRegion * 2 - 3));
                
                itsBeamRegion                       = (int)theNewRegion;
            }
        }
    }
    
    ////////////////////////////////////////
    //  灯台光源の制御
    
    public void LightOn(bool theRevertMode)
    {
        //  起動条件の確認
        if(itsLightPhase == 0)
        {
            itsLightPhase           = 1;
            itsRenderer[0].enabled  = true;
            itsRenderer[1].enabled  = true;
            
            // Makes the first lit Update enable and orient the spotlight, which LightOn leaves
            // alone.
            itsBeamRegion           = -1;
            
            if (theRevertMode)
                StartCoroutine(SpotTestSequence());
            
            itsFlareController.LightOn();
            
            itsLamp.enabled             = true;
            itsLampRenderer.material    = itsLampOnMaterial;
        }
    }
    
    IEnumerator SpotTestSequence()
    {
        yield return null;
        yield return null;
        
        itsSpotMode = itsPointerController.RefAimStatus();
        
        if (itsSpotMode)
        {
            // The yaw where the spot-mode speed in Update is zero, so the beam starts at rest.
            float theNewY   = 50.75f;
            
            Vector3 theBeamAngles               = itsBeamTransform.localEulerAngles;
            theBeamAngles.y                     = theNewY;
            itsBeamTransform.localEulerAngles   = theBeamAngles;
        }
    }
    
    public void LightOff()
    {
        //  終了条件の確認
        if(itsLightPhase == 1)
        {
            itsLightPhase           = 0;
            itsRenderer[0].enabled  = false;
            itsRenderer[1].enabled  = false;
            
            // Switched off here because Update skips its sector logic once the phase is 0.
            itsLight.enabled        = false;
            itsFlareController.LightOff();
            
            itsLamp.enabled             = false;
            itsLampRenderer.material    = itsLampOffMaterial;
        }
    }
}
