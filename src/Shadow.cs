/*
 * Creates a shadow object from the "Shadow1" resource. Each frame it places the shadow below this
 * object at the context ground level and shrinks it as altitude rises.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class Shadow: MonoBehaviour
{
    public GameObject shadow;
    public float height = 10;
    public float scale = 1;
    private Context ctx;
    private float scale1;
    private float scale2;

    /// <summary>
    /// Start 
    /// </summary>
    private void Start()
    {
        // The shadow is created as a separate object, so its owner must destroy it explicitly.
        this.shadow = (GameObject) Object.Instantiate(Resources.Load("Shadow1"));
        this.shadow.name = this.gameObject.name + "Shadow";
        this.scale1 = 0.15f*this.scale;
        this.ctx = Context.getContext();
    }

    /// <summary>
    /// Update 
    /// </summary>
    private void Update()
    {
        if (this.shadow == null)
        {
            return;
        }

        this.shadow.GetComponent<Transform>().position = new Vector3(this.transform.position.x, this.ctx.groundLevel,
                                                                     this.transform.position.z);

        float altitude = this.transform.position.y;

        if (altitude > this.height)
        {
            altitude = this.height;
        }
        if (altitude < 0)
        {
            altitude = 0;
        }
        // With height 10 and altitude 4 this gives 0.6. Altitudes of 9 and above fall to the 0.1
        // floor. The result is then multiplied by 0.15 times scale.
        this.scale2 = ((this.height - altitude)/this.height);

        if (this.scale2 < 0.1f)
        {
            this.scale2 = 0.1f;
        }
        this.scale2 = this.scale1*this.scale2;

        // A Y scale of 0 flattens the shadow onto the ground.
        this.shadow.GetComponent<Transform>().localScale = new Vector3(this.scale2, 0, this.scale2);
    }
}
