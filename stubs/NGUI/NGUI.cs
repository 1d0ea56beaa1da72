// Stand-in for the NGUI widgets the game's scripts use: labels, sprites, buttons and sliders (state only, nothing drawn).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public UIAtlas atlas;
    private float fill = 1f;

    // How much of a filled sprite is shown, 0 to 1.
    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public Color defaultColor = Color.white;

    public State state { get; set; }

    public void SetState(State state, bool immediate)
    {
        this.state = state;
    }
}

public class UIButton : UIButtonColor
{
    private bool enabledFlag = true;

    public bool isEnabled
    {
        get { return enabledFlag; }
        set
        {
            enabledFlag = value;
            state = value ? State.Normal : State.Disabled;
        }
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
}
