using UnityEngine;

/// <summary>
/// Component cache.  Instead of doing a GetComponent each time you need to access a component cache it.
/// </summary>
public class ExtendBehaviour : MonoBehaviour
{
    [HideInInspector]
    public new Rigidbody rigidbody;
    [HideInInspector]
    public new Transform transform;
    [HideInInspector]
    public new Camera camera;
    [HideInInspector]
    public new Animation animation;
    [HideInInspector]
    public new Renderer renderer;

    //Make sure your derived sub classes call this OnAwake otherwise the derived class will override this and you will not have any components
    public virtual void Awake()
    {
        // These fields hide the inherited component properties; they are filled once here so later
        // reads skip a lookup, and stay null when the component is absent.
        transform = gameObject.transform;

        if (gameObject.rigidbody)
        {
            rigidbody = gameObject.rigidbody;
        }

        if (gameObject.camera)
        {
            camera = gameObject.camera;
        }

        if (gameObject.animation)
        {
            animation = gameObject.animation;
        }

        if (gameObject.renderer)
        {
            renderer = gameObject.renderer;
        }
    }
}
