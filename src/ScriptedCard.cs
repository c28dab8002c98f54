/*
 * Base for cards with custom cast and destroy behaviour; both hooks do nothing by default.
 */
using UnityEngine;

public abstract class ScriptedCard : MonoBehaviour
{
    public virtual void OnCast(Manager.Turn By)
    {
        
    }

    public virtual void OnDestroyed(DraggableCard Other, Manager.Turn Owner)
    {

    }
}
