using UnityEngine;

/// <summary>
/// An EMP cannon's arc. Its children are the arc's pieces, shown only while the state is ON; this
/// object stays active so the cannon can still find it.
/// </summary>
public class Lightning : MonoBehaviour
{
    public enum LightningState
    {
        ON,
        OFF
    }

    private LightningState lightningState = LightningState.OFF;

    public LightningState state
    {
        get { return lightningState; }
        set
        {
            lightningState = value;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(value == LightningState.ON);
            }
        }
    }
}
