/*
 * Hides the child PlacardPlane renderer while the view point is more than 25 local units away,
 * using a polling coroutine whose interval grows with the distance. Start waits a random 10 to 11
 * seconds, which staggers the first check across placards. PlayerMoved turns the renderer back on
 * between checks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlacardController : MonoBehaviour
{
    
    ////////////////////////////////////////
    //  設定不能なインスペクタ変数
    
    private Transform   itsTransform;
    private Renderer    itsPlaneRenderer;
    
    private float       itsViewLimit;
    private float       itsPlayerSpeed;
    
    private bool        isPlaneActive;

    ////////////////////////////////////////
    //  初期化処理
    
    void Awake()
    {
        itsTransform        = transform;
        itsPlaneRenderer    = itsTransform.Find("PlacardPlane").GetComponent<Renderer>();
        
        itsViewLimit    = 25f;
        
        isPlaneActive   = true;
    }
    
    IEnumerator Start()
    {
        itsPlayerSpeed  = GamePlayerController.itsWalkSpeed;
        
        yield return new WaitForSeconds(Random.Range(10f, 11f));
        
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
            // Measured in the placard's local units, since InverseTransformPoint also undoes its
            // scale.
            theCameraDistance   = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint).magnitude;
            
            if (itsViewLimit < theCameraDistance)
            {
                if (isPlaneActive)
                {
                    isPlaneActive               = false;
                    itsPlaneRenderer.enabled    = false;
                }
                
                // Waits for the walk time to the 25 unit limit, clamped to 0.5 to 15 seconds: at
                // distance 55 and a speed of 3 that is 10 seconds.
                theWaitTime = Mathf.Clamp((theCameraDistance - itsViewLimit) / itsPlayerSpeed, 0.5f, 15.0f);
            }
            else
            {
                if (!isPlaneActive)
                {
                    isPlaneActive               = true;
                    itsPlaneRenderer.enabled    = true;
                }
                
                theWaitTime = 15;
            }
            
            yield return new WaitForSeconds(theWaitTime);
        }
    }
    
    //  プレイヤーが移動した時の処理
    
    public void PlayerMoved()
    {
        // Only shows the plane; hiding is left to the next check in TestPlayerPosition.
        if (!isPlaneActive)
        {
            isPlaneActive               = true;
            itsPlaneRenderer.enabled    = true;
        }
        
        return;
    }
}
