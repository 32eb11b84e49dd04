/*
 * Sets material render queues on Start. With no target, it writes order straight into this
 * object's renderer, or into every child renderer if there is none. With a target, ChangeTarget
 * places this renderer at the queue of the target's first child renderer plus order.
 */
using UnityEngine;

public class RenderQueueController : MonoBehaviour {
    public GameObject target;
    public int oldRenderQueue;
    public int order;
    public void ChangeTarget( GameObject obj)
    {
        target = obj;
        this.renderer.material.renderQueue = target.GetComponentInChildren<Renderer>().material.renderQueue + order;        
    }
    void Start () {
        if( target == null )
        {
            if( renderer )
            {
                oldRenderQueue = renderer.material.renderQueue;
                renderer.material.renderQueue = order;
            }
            else
            {
                Renderer[] renderers = GetComponentsInChildren<Renderer>();
                foreach( Renderer r in renderers)
                {
                    r.material.renderQueue = order;
                }
            }
        }
        else
        {
            ChangeTarget( target );
        }
	}
}
