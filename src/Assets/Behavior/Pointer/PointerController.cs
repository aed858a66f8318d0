/*
 * Turns a pointer about its local y axis while PointerSwController reports on, easing up to 72
 * degrees per second and back down to rest. If the pointer comes to rest within 1 degree of yaw 0,
 * it enters the aimed state for 180 seconds and the ring switches to itsAltMaterial. Any further
 * turning, or the timeout, restores the base material. RecordFieldStatus and RevertFieldStatus
 * save and restore the yaw and the remaining aim time through FieldStatusManager slots 0 and 1,
 * both stored in tenths.
 */
using UnityEngine;

[System.Serializable]
public class PointerController : MonoBehaviour
{
    ////////////////////////////////////////
    //  設定可能なインスペクタ変数
    
    public  PointerSwController itsSwitch;

    public Renderer itsRingRenderer;
    public Material itsAltMaterial;

    ////////////////////////////////////////
    //  設定不能なインスペクタ変数
    
    private Transform               itsTransform;
    
    private  FieldStatusManager     itsFieldStatusManager;
    
    private float                   itsTurnSpeed;
    
    private bool                    itsAimStatus;
    private float                   itsAimLimit;
    
    private Material                itsBaseMaterial;

    /// <summary>
    /// Set whenever the switch is on, and reset by RevertFieldStatus to the aim state.
    /// RecordFieldStatus writes nothing while it is false.
    /// </summary>
    private bool                    itsDirtyFlag;
    
    ////////////////////////////////////////
    //  初期化処理
    
    void Awake()
    {
        itsTransform            = transform;
        itsFieldStatusManager   = GetComponent<FieldStatusManager>();

        itsTurnSpeed    = 0;

        itsAimStatus    = false;
        itsAimLimit     = 0;

        // Kept so the ring's own material can be restored when the aim state ends.
        itsBaseMaterial = itsRingRenderer.material;

        itsDirtyFlag    = false;
    }
    
    void Update()
    {
        if (itsSwitch.GetStatus())
        {
            if(72f > itsTurnSpeed)
            {
                // Accelerates at 144 deg/s², reaching the 72 deg/s cap in 0.5 seconds.
                itsTurnSpeed    += 144f * Time.deltaTime;
                
                if(72f < itsTurnSpeed)
                    itsTurnSpeed    = 72f;
            }
            
            itsDirtyFlag    = true;
        }
        else
        {
            if(0 < itsTurnSpeed)
            {
                // Slows at 72 deg/s², so stopping from full speed takes 1 second and sweeps
                // another 36 degrees.
                itsTurnSpeed    -= 72f * Time.deltaTime;
                
                if(0 > itsTurnSpeed)
                {
                    itsTurnSpeed    = 0;
                    
                    // Alignment is tested only on the frame the speed crosses zero. Repeat(y +
                    // 540, 360) - 180 maps yaw to [-180, 180), so yaw 359.5 gives -0.5 and passes.
                    if(1 > Mathf.Abs(Mathf.Repeat(itsTransform.localEulerAngles.y + 540, 360) - 180))
                    {
                        //  照準条件の認証
                        itsAimStatus    = true;
                        itsAimLimit     = Time.time + 180;
                        itsRingRenderer.material = itsAltMaterial;
                    }
                }
            }
        }

        if (0 < itsTurnSpeed)
        {
            itsTransform.Rotate(Vector3.up * itsTurnSpeed * Time.deltaTime);

            // Any rotation, including the first frame of a new spin, cancels the aim state.
            if (itsAimStatus)
            {
                //  照準情報の初期化
                
                itsAimStatus    = false;
                itsAimLimit     = 0;
                itsRingRenderer.material = itsBaseMaterial;
            }
        }
        else
        {
            // The 180 second timeout is checked only while the pointer is still.
            if (itsAimStatus && itsAimLimit < Time.time)
            {
                itsAimStatus    = false;
                itsAimLimit     = 0;
                itsRingRenderer.material = itsBaseMaterial;
            }
        }

        return;
    }
    

    ////////////////////////////////////////
    //  フィールド状態の管理
    
    public void RevertFieldStatus()
    {
        float   theAimLimitData;
        Vector3 theAngles;
        
        itsTurnSpeed    = 0;
        
        if(itsFieldStatusManager)
        {
            theAngles                       = itsTransform.localEulerAngles;
            // Slot 0 holds yaw in tenths of a degree, so 1234 restores 123.4.
            theAngles.y                     = itsFieldStatusManager.GetData(0) * 0.1f;
            itsTransform.localEulerAngles   = theAngles;
            
            // Slot 1 holds the remaining aim seconds in tenths; 0 or less means not aimed.
            theAimLimitData                 = itsFieldStatusManager.GetData(1) * 0.1f;
            
            if(itsAimStatus)
            {
                if(0 < theAimLimitData)
                    itsAimLimit     = Time.time + theAimLimitData;
                else
                {
                    //  照準条件の解除
                    itsAimStatus    = false;
                    itsAimLimit     = 0;
                    
                    itsRingRenderer.material = itsBaseMaterial;
                }
            }
            else
            {
                if(0 < theAimLimitData)
                {
                    //  照準条件の認証
                    itsAimStatus    = true;
                    itsAimLimit     = Time.time + theAimLimitData;
                    
                    itsRingRenderer.material = itsAltMaterial;
                }
            }
        }
        else
        {
            theAngles                       = itsTransform.localEulerAngles;
            theAngles.y                     = 0;
            itsTransform.localEulerAngles   = theAngles;
            
            if (itsAimStatus)
            {
                //  照準情報の初期化
                itsAimStatus    = false;
                itsAimLimit     = 0;
                
                itsRingRenderer.material = itsBaseMaterial;
            }
        }
        
        // After a restore only an aimed pointer is marked dirty, so a pointer that is not aimed
        // keeps its saved values until the switch turns it again.
        itsDirtyFlag    = itsAimStatus;

        return;
    }
    
    public void RecordFieldStatus()
    {
        if (itsDirtyFlag)
        {
            // FloorToInt truncates the yaw to tenths (123.46 becomes 1234), while CeilToInt rounds
            // the remaining time up (12.34 seconds becomes 124).
            itsFieldStatusManager.SetData(0, Mathf.FloorToInt(itsTransform.localEulerAngles.y * 10f));
            itsFieldStatusManager.SetData(1, (!itsAimStatus) ? 0 : Mathf.CeilToInt((itsAimLimit - Time.time) * 10f));
        }
        
        return;
    }
    
    public bool RefAimStatus()
    {
        return itsAimStatus;
    }

}
