/*
 * Detaches from its parent at start, shows a break effect once its joint is gone, and destroys
 * itself when the remembered parent no longer exists.
 */
using UnityEngine;
public class ObjectBreak : MonoBehaviour
{
    public GameObject effectBreak;
    public FixedJoint2D fixedJoint2D;
    private bool breaked;

    private Transform parent;

    private void Start()
    {
        breaked = false;
        parent = transform.parent;
        transform.parent = null;
    }

    private void Update()
    {
        if(!breaked && fixedJoint2D == null)
        {
            breaked = true;
            // Unparenting lets the effect outlive this object.
            effectBreak.transform.SetParent(null);
            effectBreak.SetActive(true);
            return;
        }
	if(parent == null)
	{
	   Destroy(gameObject);
	}
    }
}
