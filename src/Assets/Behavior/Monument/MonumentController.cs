/*
 * Controls a monument whose child MonumentPlane shows one of the itsMessageMaterial entries and is
 * hidden when the view point is far away. Start waits 10 seconds before SetMessageIndex begins
 * polling where the view point stands. It waits another 20.5 seconds before TestPlayerPosition
 * begins toggling the plane's renderer by distance. SetMessageIndex selects material 1 when the
 * view point is inside a small area on the local -z side and material 0 otherwise. It then runs
 * SwitchMessageIndex to flatten the plane, swap the material and stretch the plane back.
 * PlayerMoved re-enables the plane at once, without waiting for the next distance check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MonumentController : MonoBehaviour
{
    ////////////////////////////////////////
    //  設定可能なインスペクタ変数
    
    public Material[]   itsMessageMaterial;
    
    ////////////////////////////////////////
    //  設定不能なインスペクタ変数
    
    private Transform   itsTransform;
    private Transform   itsPlaneTransform;
    private Renderer    itsPlaneRenderer;
    
    private float       itsViewLimit;
    private float       itsPlayerSpeed;
    
    private int         itsMessageIndex;
    private bool        isPlaneActive;
    
    ////////////////////////////////////////
    //  初期化処理
    
    void Awake()
    {
        itsTransform        = transform;
        itsPlaneTransform   = itsTransform.Find("MonumentPlane");
        itsPlaneRenderer    = itsPlaneTransform.GetComponent<Renderer>();
        
        itsViewLimit    = 45f;
        
        itsMessageIndex = 0;
        isPlaneActive   = true;
        
        return;
    }
    
    IEnumerator Start()
    {
        itsPlayerSpeed  = GamePlayerController.itsWalkSpeed;
        
        yield return new WaitForSeconds(10f);
        
        StartCoroutine(SetMessageIndex());
        
        yield return new WaitForSeconds(20.5f);
        
        StartCoroutine(TestPlayerPosition());
        
        yield break;
    }
    
    //  プレイヤーとの距離をテストしてモデルの描画を制御
    
    IEnumerator TestPlayerPosition()
    {
        float   theCameraDistance;
        float   theWaitTime;
        
        while(true)
        {
            // InverseTransformPoint applies the monument's inverse scale, so this distance and the
            // 45 unit limit are in local units.
            theCameraDistance   = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint).magnitude;
            
            if (itsViewLimit < theCameraDistance)
            {
                if (isPlaneActive)
                {
                    isPlaneActive               = false;
                    itsPlaneRenderer.enabled    = false;
                }
                
                // Sleeps for about as long as walking to the 45 unit limit would take. At distance
                // 105 and a speed of 4 that is 15 seconds; at distance 47 the result 0.5 sits
                // exactly at the lower clamp.
                theWaitTime = Mathf.Clamp((theCameraDistance - itsViewLimit) / itsPlayerSpeed, 0.5f, 15.0f);
            }
            else
            {
                if (!isPlaneActive)
                {
                    isPlaneActive               = true;
                    itsPlaneRenderer.enabled    = true;
                }
                
                // Inside the limit the renderer stays on, so the longest wait is used.
                theWaitTime = 15;
            }
            
            yield return new WaitForSeconds(theWaitTime);
        }
    }
    
    //  プレイヤーの位置を認識してメッセージプレートを切り替える
    
    IEnumerator SetMessageIndex()
    {
        Vector3     theCameraLocal;
        int         theNewIndex;
        
        while(true)
        {
            theCameraLocal  = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
            
            // The true branch needs local z between -6 and 0 and local x between -2 and 2.
            if (3f > Mathf.Abs(theCameraLocal.z + 3f))
            {
                if (2f > Mathf.Abs(theCameraLocal.x))
                    theNewIndex = 1;
                else
                    theNewIndex = 0;
            }
            else
                theNewIndex = 0;
            
            if (theNewIndex != itsMessageIndex)
            {
                // Waiting on the switch coroutine stops a second switch from starting while the
                // plate is still animating.
                yield return StartCoroutine(SwitchMessageIndex(theNewIndex));
            }
            else
                yield return new WaitForSeconds(0.1f);
            
            yield return null;
        }
    }
    
    IEnumerator SwitchMessageIndex(int theNextIndex)
    {
        float   theScaleY;
        Vector3 theScale;
        
        theScaleY   = 1;
        
        for(;;)
        {
            yield return null;
            
            // At 5 units per second the plate flattens from 1 to the 0.1 floor in about 0.18
            // seconds and grows back in the same time.
            theScaleY    -= 5.0f * Time.deltaTime;
            theScale      = itsPlaneTransform.localScale;
            if (0.1f <= theScaleY)
            {
                theScale.y                      = theScaleY;
                itsPlaneTransform.localScale    = theScale;
            }
            else
            {
                theScale.y                      = 0.1f;
                itsPlaneTransform.localScale    = theScale;
                break;
            }
        }
        
        // The material changes while the plate is flat. Index 1 requires itsMessageMaterial to
        // hold at least two entries.
        itsMessageIndex             = theNextIndex;
        itsPlaneRenderer.material   = itsMessageMaterial[itsMessageIndex];
        
        theScaleY   = 0.1f;
        for(;;)
        {
            yield return null;
            
            theScaleY    += 5.0f * Time.deltaTime;
            theScale      = itsPlaneTransform.localScale;
            if (1 >= theScaleY)
            {
                theScale.y                      = theScaleY;
                itsPlaneTransform.localScale    = theScale;
            }
            else
            {
                theScale.y                      = 1;
                itsPlaneTransform.localScale    = theScale;
                break;
            }
        }
        
        yield break;
    }
    
    //  プレイヤーが移動した時の処理
    
    public void PlayerMoved()
    {
        // A hidden plane would otherwise stay hidden until the next distance check, which can be
        // up to 15 seconds away. This only shows the plane; the next check hides it again if the
        // view point is beyond the limit.
        if (!isPlaneActive)
        {
            isPlaneActive               = true;
            itsPlaneRenderer.enabled    = true;
        }
        
        return;
    }
}
