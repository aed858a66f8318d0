using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PowerStationSwController : MonoBehaviour
{
    public GameObject itsHostObject;
    public PowerStationSwButtonController[] itsButtons;

    private Transform itsTransform;
    private Material itsBarMaterial;
    private float itsBarLevel;

    private int itsPhase;

    public PowerStationSwController()
    {
    }

    public void Awake()
    {
        itsTransform = transform;
        itsBarLevel = 0;
        itsPhase = 0;
    }

    public void Start()
    {
        int i = default(int);
        itsBarMaterial = transform.Find("PowerStationSwBar").GetComponent<Renderer>().material;
        for (i = 0; i < itsButtons.Length; i++)
        {
            itsButtons[i].SetOwner(this, i);
            itsButtons[i].ButtonReset();
        }
    }

    public void Update()
    {
        PowerStationSwController self = this;
        switch (itsPhase)
        {
            case 0:
                itsPhase = 1;
                StartCoroutine(self.PlayerTestSwquence());
                break;
            case 2:
            case 3:
                if (0 < itsBarLevel)
                {
                    itsBarLevel = Mathf.Max(itsBarLevel - 0.02f*Time.deltaTime, 0);
                    float b = Mathf.Clamp01(1 - itsBarLevel)*0.5f;
                    Vector2 a = itsBarMaterial.mainTextureOffset;
                    float v = a.x = b;
                    Vector2 v1 = a;
                    itsBarMaterial.mainTextureOffset = v1;
                }
                break;
        }
    }

    private IEnumerator PlayerTestSwquence()
    {
        PowerStationSwButtonController theButton = null;
        IEnumerator enumerator = itsButtons.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object temp_3 = enumerator.Current;
            if (!(temp_3 is PowerStationSwButtonController)) temp_3 = Boo.Lang.Runtime.RuntimeServices.Coerce(temp_3, typeof(PowerStationSwButtonController));
            theButton = (PowerStationSwButtonController) temp_3;
            theButton.ButtonReset();
        }
        while (7 < (CameraViewController.itsViewPoint - itsTransform.position).magnitude) yield return new WaitForSeconds(5);
        itsPhase = 2;
        StartCoroutine(ButtonMoveSequence());
    }

    private IEnumerator ButtonMoveSequence()
    {
        int theActiveButton = default(int);
        itsBarLevel = 0;
        float temp_4;
        float a = temp_4 = 0.5f;
        Vector2 temp_5;
        Vector2 b = temp_5 = itsBarMaterial.mainTextureOffset;
        float a0_0 = b.x = a;
        Vector2 b0_0 = b;
        itsBarMaterial.mainTextureOffset = b0_0;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            theActiveButton = UnityEngine.Random.Range(0, 10);
            itsButtons[theActiveButton].ButtonStart(true);
            itsPhase = 3;
            while (itsPhase == 3) yield return null;
            yield return new WaitForSeconds(0.1f);
            itsButtons[theActiveButton].ButtonReset();
            if (1 <= itsBarLevel)
            {
                itsPhase = 4;
                StartCoroutine(ButtonHoldSequence());
                break;
            }
            if (0 == itsBarLevel)
            {
                itsPhase = 0;
                break;
            }
        }
    }

    private IEnumerator ButtonHoldSequence()
    {
        PowerStationSwButtonController theButton = null;
        IEnumerator enumerator = itsButtons.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object temp_6 = enumerator.Current;
            if (!(temp_6 is PowerStationSwButtonController)) temp_6 = Boo.Lang.Runtime.RuntimeServices.Coerce(temp_6, typeof(PowerStationSwButtonController));
            theButton = (PowerStationSwButtonController) temp_6;
            theButton.ButtonStart(false);
        }
        itsPhase = 5;
        itsHostObject.SendMessage("GoUp");
        while (itsPhase == 5) yield return null;
        itsHostObject.SendMessage("GoDown");
        yield return new WaitForSeconds(0.1f);
        IEnumerator iterator0 = itsButtons.GetEnumerator();
        while (iterator0.MoveNext())
        {
            object temp_7 = iterator0.Current;
            if (!(temp_7 is PowerStationSwButtonController)) temp_7 = Boo.Lang.Runtime.RuntimeServices.Coerce(temp_7, typeof(PowerStationSwButtonController));
            theButton = (PowerStationSwButtonController) temp_7;
            theButton.ButtonReset();
        }
        yield return new WaitForSeconds(0.1f);
        itsPhase = 0;
    }

    private IEnumerator ButtonHoldSequenceHalf()
    {
        PowerStationSwButtonController theButton = null;
        IEnumerator enumerator = itsButtons.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object temp_8 = enumerator.Current;
            if (!(temp_8 is PowerStationSwButtonController)) temp_8 = Boo.Lang.Runtime.RuntimeServices.Coerce(temp_8, typeof(PowerStationSwButtonController));
            theButton = (PowerStationSwButtonController) temp_8;
            theButton.ButtonHold();
        }
        itsPhase = 5;
        while (itsPhase == 5) yield return null;
        itsHostObject.SendMessage("GoDown");
        yield return new WaitForSeconds(0.1f);
        IEnumerator iterator1 = itsButtons.GetEnumerator();
        while (iterator1.MoveNext())
        {
            object temp_9 = iterator1.Current;
            if (!(temp_9 is PowerStationSwButtonController)) temp_9 = Boo.Lang.Runtime.RuntimeServices.Coerce(temp_9, typeof(PowerStationSwButtonController));
            theButton = (PowerStationSwButtonController) temp_9;
            theButton.ButtonReset();
        }
        yield return new WaitForSeconds(0.1f);
        itsPhase = 0;
    }

    public void ButtonTrigger(float theRemainTime)
    {
        switch (itsPhase)
        {
            case 3:
                itsBarLevel += theRemainTime*0.1f;
                float b = Mathf.Clamp01(1 - itsBarLevel)*0.5f;
                Vector2 a = itsBarMaterial.mainTextureOffset;
                float v = a.x = b;
                Vector2 v0_0 = a;
                itsBarMaterial.mainTextureOffset = v0_0;
                itsPhase = 2;
                break;
            case 5:
                itsBarLevel = 0;
                float a0_0 = 0.5f;
                Vector2 temp_10 = itsBarMaterial.mainTextureOffset;
                float a0_1 = temp_10.x = a0_0;
                Vector2 v0_1 = temp_10;
                itsBarMaterial.mainTextureOffset = v0_1;
                itsPhase = 6;
                break;
        }
    }

    public bool GetStatus()
    {
        return itsPhase == 5;
    }

    public void SetStatus(bool theValue)
    {
        PowerStationSwController self = this;
        if (theValue)
        {
            if (itsPhase != 5)
            {
                StopAllCoroutines();
                itsBarLevel = 1;
                float a = 0;
                Vector2 temp_10;
                Vector2 b = temp_10 = itsBarMaterial.mainTextureOffset;
                float v = b.x = a;
                Vector2 v0_0 = b;
                itsBarMaterial.mainTextureOffset = v0_0;
                itsPhase = 4;
                StartCoroutine(self.ButtonHoldSequenceHalf());
            }
        }
        else
        {
            if (itsPhase != 1)
            {
                StopAllCoroutines();
                itsBarLevel = 0;
                float a0_0 = 0.5f;
                Vector2 temp_10 = itsBarMaterial.mainTextureOffset;
                float v = temp_10.x = a0_0;
                Vector2 v0_1 = temp_10;
                itsBarMaterial.mainTextureOffset = v0_1;
                itsPhase = 0;
            }
        }
    }

    public void Main()
    {
    }
}
