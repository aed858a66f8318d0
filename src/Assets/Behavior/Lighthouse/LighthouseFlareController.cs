/*
 * Shows a flare sprite on a lighthouse only while the view point is almost directly behind the
 * object's local forward axis and within 1500 units, and scales the flare with distance. LightOn
 * arms the check by setting phase 1. Update then switches between phase 1 (flare hidden) and phase
 * 2 (flare shown and rescaled every frame). LightOff returns to phase 0 and hides the flare. Start
 * must have found the child named LighthouseFlare before any of these run.
 */
using UnityEngine;

[System.Serializable]
public class LighthouseFlareController : MonoBehaviour
{
    private Transform   itsTransform;
    private Transform   itsFlareTransform;
    private Renderer    itsFlareRenderer;
    
    private int         itsPhase;
    
    void Awake()
    {
        itsTransform    = transform;
        itsPhase        = 0;
        
        return;
    }
    
    void Start()
    {
        itsFlareTransform    = itsTransform.Find("LighthouseFlare");
        itsFlareRenderer     = itsFlareTransform.GetComponent<Renderer>();
        
        return;
    }
    
    void Update()
    {
        Vector3     theLocalPosition;
        float       theAngle            = 0;
        
        if (0 < itsPhase)
        {
            theLocalPosition    = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
            
            if (theLocalPosition.magnitude < 1500f)
            {
                // When the view point is on the local +z side, the yaw is toggled between 0 and
                // 180 so that the view point ends up on the -z side. localEulerAngles.y lies in
                // [0, 360), so only exactly 0 becomes 180 and every other value becomes 0. The
                // position is then recomputed because the rotation changed.
                if (0 < theLocalPosition.z)
                {
                    Vector3 theFlareAngles          = itsTransform.localEulerAngles;
                    theFlareAngles.y                = (0 >= theFlareAngles.y) ? 180 : 0;
                    itsTransform.localEulerAngles   = theFlareAngles;
                    theLocalPosition                = itsTransform.InverseTransformPoint(CameraViewController.itsViewPoint);
                }
                
                theAngle    = Vector3.Angle(theLocalPosition, Vector3.forward);
            }
            else
                theAngle = 0;
            
            // Above 179 degrees the view point is within 1 degree of local -z. Beyond 1500 units
            // the angle is forced to 0, which keeps the flare hidden or hides it.
            if (itsPhase == 1)
            {
                if (179f < theAngle)
                {
                    itsPhase                = 2;
                    itsFlareRenderer.enabled    = true;
                }
            }
            else
            {
                // While the view point stays aligned, the flare grows with distance: at 1000 units
                // the scale is 5 + 20 = 25.
                if (theAngle < 179f)
                {
                    itsPhase                = 1;
                    itsFlareRenderer.enabled    = false;
                }
                else
                    itsFlareTransform.localScale    = Vector3.one * (5 + theLocalPosition.magnitude * 0.02f);
            }
        }
        
        return;
    }
    
    public void LightOn()
    {
        itsPhase    = 1;
        
        return;
    }
    
    public void LightOff()
    {
        // Only phase 2 has the renderer enabled, so only then does it need hiding.
        if (1 < itsPhase)
            itsFlareRenderer.enabled    = false;
        
        itsPhase    = 0;
        
        return;
    }
}
