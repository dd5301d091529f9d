/*
 * Scales and tilts a stage button sprite every frame according to its horizontal distance from its
 * parent's centre. The select controller moves the buttons, and this runs in LateUpdate so it
 * reads the positions set that frame. The size is always recomputed from the atlas sprite's own
 * dimensions, so scaling never compounds.
 */
using UnityEngine;

using DivinaMProtocol;
using DivinaMProtocol.Common;

public class MainUIStageButton : MonoBehaviour
{
    #region Cached Transform

    private Transform cachedTransform;
    private GameObject cachedGameObject;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = this.transform;
            }

            return cachedTransform;
        }
    }

    public GameObject CachedGameObject
    {
        get
        {
            if (cachedGameObject == null)
            {
                cachedGameObject = this.gameObject;
            }
            
            return cachedGameObject;
        }
    }

    #endregion

    private float buttonGap = 210f;
    private float scaleFactor;
    private float rotateFactor;
    private float centerScaleFactor = 1.25f;
    private float sideScaleFactor = 0.75f;
    private float sideAngle = 10f;
    private UISpriteData spriteData;
    private UISprite sprite;

    private void Start()
    {
        // With the defaults, size falls by (1.25 - 0.75) / 210 ≈ 0.00238 per unit and the tilt
        // grows by 10 / 210 degrees per unit.
        scaleFactor = (centerScaleFactor - sideScaleFactor) / buttonGap;
        rotateFactor = sideAngle / buttonGap;
        sprite = GetComponent<UISprite>();
        spriteData = sprite.GetAtlasSprite();
    }

    private void LateUpdate()
    {
        // ScaleButton
        float scale = centerScaleFactor - Mathf.Abs(CachedTransform.localPosition.x) * scaleFactor;
        sprite.width = (int) (spriteData.width * scale);
        sprite.height = (int)(spriteData.height * scale);

        // RotateButton
        float angle = CachedTransform.localPosition.x * rotateFactor;
        cachedTransform.localEulerAngles = new Vector3(0, 0, -angle);
    }

}
