/*
 * Abstract MonoBehaviour contract for a card view: a card descriptor, an open flag and a way to
 * reset state.
 */
using DalveRa;
using UnityEngine;

public abstract class AbstractCardController : MonoBehaviour
{
    public abstract CardDescriptor card { get; set; }

    public abstract bool openCard { get; set; }

    public abstract void ResetState();
}
