/*
 * Stops the "risk:wait" sound whenever this object is enabled and on each SpinMessage.
 */
using UnityEngine;
using DalveRa;

public class StopDoubleSound : BaseSlotBehaviour
{
    void OnEnable()
    {
        SoundManager.Instance.Stop( "risk:wait" );
    }

    public override void SpinMessage()
    {
        SoundManager.Instance.Stop( "risk:wait" );
    }
}
