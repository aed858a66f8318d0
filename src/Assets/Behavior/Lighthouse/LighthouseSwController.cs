/*
 * Implements a rotary switch that the player cranks by dragging from behind it, and that turns the
 * lighthouse on when it is left within 10 degrees of zero roll. OnMouseDrag raises a request that
 * lasts one frame. Update runs a phase machine (0 idle, 1 cranking at -30 deg/s, 2 and 3 settling
 * toward zero at 10 deg/s from either side) and reports state changes to LighthouseController and
 * to slot 0 of FieldStatusManager. RevertFieldStatus restores the roll from that slot and
 * reapplies the light state. The Start coroutine shows the switch and enables its collider only
 * while the view point is within 17 units, checking every 10 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LighthouseSwController : MonoBehaviour
{
    ////////////////////////////////////////
    //  設定可能なインスペクタ変数
    
    public  LighthouseController    itsLighthouseController;
    
    ////////////////////////////////////////
    //  設定不能なインスペクタ変数
    
    private  Transform              itsTransform;
    private  Collider               itsCollider;
    private  Renderer               itsRenderer;
    private  FieldStatusManager     itsFieldStatusManager;

    private bool                    itsRotationRequest; 
    private bool                    itsLightStatus;
    
    private  int                    itsPhase;
    
    private float                   itsLocalEulerZ;
    /// <summary>
    /// Roll rates in degrees per second, indexed by phase; Update rotates only in phases 1 to 3.
    /// </summary>
    private Vector3[]               itsRotateVector;
    
    ////////////////////////////////////////
    //  初期化処理
    void Awake()
    {
        itsTransform            = transform;
        itsCollider             = GetComponent<Collider>();
        itsRenderer             = GetComponent<Renderer>();
        itsFieldStatusManager   = GetComponent<FieldStatusManager>();
        
        itsRotationRequest      = false;
        itsLightStatus          = false;
        
        itsPhase        = 0;
        
        // The switch starts at 180 degrees, the roll farthest from the lit position at 0.
        itsLocalEulerZ  = 180;
        
        itsRotateVector    = new Vector3[4];
        
        itsRotateVector[0]  = Vector3.forward;
        itsRotateVector[1]  = Vector3.forward * -30;
        itsRotateVector[2]  = Vector3.forward * -10;
        itsRotateVector[3]  = Vector3.forward *  10;
        
        Vector3 theAngles               = itsTransform.localEulerAngles;
        theAngles.z                     = itsLocalEulerZ;
        itsTransform.localEulerAngles   = theAngles;
    }
    
    IEnumerator Start()
    {
        bool    isActive;
        
        // Waits one frame before hiding the switch, then keeps it hidden for 20.5 seconds before
        // the first distance check.
        yield return null;
        
        isActive                = false;
        
        itsCollider.enabled     = false;
        itsRenderer.enabled     = false;
        
        yield return new WaitForSeconds(20.5f);
        
        while(true)
        {
            if ((CameraViewController.itsViewPoint - itsTransform.position).magnitude < 17f)
            {
                if (!isActive)
                {
                    isActive                = true;
                    itsCollider.enabled     = true;
                    itsRenderer.enabled     = true;
                }
            }
            else
            {
                if (isActive)
                {
                    isActive                = false;
                    itsCollider.enabled     = false;
                    itsRenderer.enabled     = false;
                }
            }
            
            // Because the check runs only every 10 seconds, the switch can appear up to 10 seconds
            // after the view point comes within 17 units.
            yield return new WaitForSeconds(10f);
        }
    }
    
    void Update()
    {
        float   theAngle    = 0;
        Vector3 theAngles;
        
        switch(itsPhase)
        {
    
        case 0:
            if (itsRotationRequest)
                itsPhase            = 1;
            break;
                
        case 1:
            if (!itsRotationRequest)
            {
                // Maps the stored roll to [-180, 180). For example, 355 gives (895 % 360) - 180 =
                // -5, which is within 10 degrees and not positive, so phase 3 turns the switch up
                // to 0.
                theAngle        = (itsLocalEulerZ + 540) % 360 - 180;
                
                if (10f > Mathf.Abs(theAngle))
                {
                    if (0 < theAngle)
                        itsPhase    = 2;
                    else
                        itsPhase    = 3;
                }
                else
                {
                    // If the switch is released 10 degrees or more from zero, the light goes off
                    // only if it was on, and only then is the roll recorded.
                    if (itsLightStatus)
                    {
                        itsLightStatus  = false;
                        
                        itsLighthouseController.LightOff();
                        itsFieldStatusManager.SetData(0, Mathf.RoundToInt(itsLocalEulerZ));
                    }
                    
                    itsPhase        = 0;
                }
            }
            break;
            
        case 2:
            // Phase 2 rotates at -10 deg/s starting from a positive angle, so a negative angle
            // means zero was crossed; the roll is then snapped to exactly 0.
            theAngle        = (itsTransform.localEulerAngles.z + 540) % 360 - 180;
            
            if (theAngle < 0f)
            {
                itsLocalEulerZ                  = 0;
                theAngles                       = itsTransform.localEulerAngles;
                theAngles.z                     = itsLocalEulerZ;
                itsTransform.localEulerAngles   = theAngles;
                
                if(!itsLightStatus)
                {
                    itsLightStatus  = true;
                    
                    itsLighthouseController.LightOn(false);
                    // Records 0, which RevertFieldStatus later reads back as within 5 degrees, so
                    // the lighthouse is lit again.
                    itsFieldStatusManager.SetData(0, Mathf.RoundToInt(itsLocalEulerZ));
                }
                
                itsPhase                        = 0;
            }
            break;
                
        case 3:
            // Mirror of phase 2 for rotation at +10 deg/s starting from a negative or zero angle.
            theAngle        = (itsTransform.localEulerAngles.z + 540) % 360 - 180;
            if (0 < theAngle)
            {
                itsLocalEulerZ                  = 0;
                theAngles                       = itsTransform.localEulerAngles;
                theAngles.z                     = itsLocalEulerZ;
                itsTransform.localEulerAngles   = theAngles;
                
                if(!itsLightStatus)
                {
                    itsLightStatus  = true;
                    
                    itsLighthouseController.LightOn(false);
                    itsFieldStatusManager.SetData(0, Mathf.RoundToInt(itsLocalEulerZ));
                }

                itsPhase        = 0;
            }
            break;
        }
        
        // Cleared every frame, so cranking continues only while OnMouseDrag keeps setting it.
        // Phase 1 sees the release on the first frame without a drag.
        itsRotationRequest  = false;
        
        if (0 < itsPhase)
        {
            itsTransform.Rotate(itsRotateVector[itsPhase] * Time.deltaTime);
            // Reads the roll back after rotating, so phase 1 tests the latest angle when the drag
            // stops.
            itsLocalEulerZ  = itsTransform.localEulerAngles.z;
        }
    }
    
    public void OnMouseDrag()
    {
        Vector3     theLocalPosition;
        
        theLocalPosition    = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
        
        // Accepts a drag only when the view point is within 2 local units and more than 135
        // degrees from local forward, that is, inside a 45 degree cone around local -z.
        if (2f > theLocalPosition.magnitude && 135f < Vector3.Angle(theLocalPosition, Vector3.forward))
            itsRotationRequest  = true;
    }
    
    
    ////////////////////////////////////////
    //  フィールド状態の管理
    
    public void RevertFieldStatus()
    {
        itsPhase        = 0;
        
        // Without a FieldStatusManager the switch falls back to its initial 180 degrees, which
        // leaves the light off.
        if(itsFieldStatusManager)
            itsLocalEulerZ  = itsFieldStatusManager.GetData(0);
        else
            itsLocalEulerZ  = 180;
        
        Vector3 theAngles               = itsTransform.localEulerAngles;
        theAngles.z                     = itsLocalEulerZ;
        itsTransform.localEulerAngles   = theAngles;
        
        //  終了条件の確認
        if (Mathf.Abs((itsLocalEulerZ + 540f) % 360 - 180) < 5f)
        {
            // Stored values are whole degrees from RoundToInt, so only rolls within 5 degrees of 0
            // relight the lighthouse (357 gives -3 and passes). LightOn receives true here,
            // whereas Update passes false.
            itsLightStatus  = true;
            itsLighthouseController.LightOn(true);
        }
        else
        {
            itsLightStatus  = false;
            itsLighthouseController.LightOff();
        }
    }
}
