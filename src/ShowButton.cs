/*
 * Fades a button's text and icon in each time it is enabled. OnEnable makes both transparent and
 * disables the collider. After delay seconds both fade to full alpha over time seconds, and the
 * collider is turned back on when the text fade completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class ShowButton : MonoBehaviour {

    public tk2dTextMesh text;
    public tk2dSprite icon;
    public float delay = 0.5f;
    public float time = 0.5f;

    private Color initTextColor;
    private Color initIconColor;
    private BoxCollider col;

    // Use this for initialization
    void Awake () {
        // Awake keeps the starting colors so each fade returns to them, not to a half-faded color
        // left from an earlier run.
        initTextColor = text.color;
        initIconColor = icon.color;
        col = gameObject.GetComponent<BoxCollider>();
	}

    private void OnEnable()
    {
        if (col != null)
        {
            col.enabled = false;
        }
        text.color = new Color(initTextColor.r, initTextColor.g, initTextColor.b, 0f);
        icon.color = new Color(initIconColor.r, initIconColor.g, initIconColor.b, 0f);

        Invoke("ShowEffect", delay);
    }

    private void ShowEffect()
    {
        TweenParms parm = new TweenParms();
        parm.Prop("color", new Color(initTextColor.r, initTextColor.g, initTextColor.b, 1f));
        parm.OnComplete(() => {
            if (col != null)
            {
                col.enabled = true;
            }
        });

        HOTween.To(text, time, parm);
        HOTween.To(icon, time, "color", new Color(initIconColor.r, initIconColor.g, initIconColor.b, 1f));
    }
}
