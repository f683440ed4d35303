/*
 * Turns this object each frame toward the local position of ctx.hctl's object, once one exists.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private Context ctx;

    private void Start()
    {
        ctx = Context.getContext();
    }

    private void Update()
    {
        if (ctx.hctl != null)
        {
            transform.LookAt(ctx.hctl.gameObject.transform.localPosition);
        }
    }
}
