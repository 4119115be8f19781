// Stand-in for NGUI, the UI plugin: the widgets keep what the scripts set, and TweenScale scales its transform.
// NGUI's click and press reach scripts as OnClick and OnPress(bool) messages, sent by the host.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally
    }

    public Flip flip;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material = new Material();
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public float duration = 1;
    float factor;
    bool playing;

    public void PlayForward()
    {
        playing = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = 0;
        transform.localScale = from;
    }

    void Update()
    {
        if (!playing)
            return;
        // Tweens ignore the time scale.
        factor = Mathf.Clamp(factor + Time.unscaledDeltaTime / duration, 0, 1);
        transform.localScale = Vector3.Lerp(from, to, factor);
        playing = factor < 1;
    }
}
