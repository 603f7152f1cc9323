/*
 * Keeps a renderer's shared material in step with inspector fields, including in edit mode because
 * of ExecuteAlways. Init builds one material from each of the two shaders. Each Update then
 * compares the blend type, shape and color with their last applied copies and pushes only what
 * changed. Shape choice becomes a shader keyword whose name is the enum name.
 */
using UnityEngine;

[ExecuteAlways]
public class ParaController : MonoBehaviour
{
    [SerializeField] private Renderer rend;
    [SerializeField] private Color color;
    private Color beforeColor;

    [SerializeField] private ShapeType shapeType;
    private ShapeType beforeShapeType;

    [SerializeField] private BlendType blendType;
    private BlendType beforeBlendType;

    private Material currentMat;

    [SerializeField] private Shader addShader;
    private Material addMat;
    [SerializeField] private Shader multiplyShader;
    private Material multiplyMat;

    private bool isInitialized;
    void Awake()
    {
        Init();
    }

    public void Init()
    {
        addMat = new Material(addShader);
        multiplyMat = new Material(multiplyShader);

        currentMat = addMat;
        rend.sharedMaterial = addMat;

        // Init always forces the linear shape whatever was serialized, and syncs beforeShapeType
        // so Update does not apply the same keyword a second time.
        shapeType = ShapeType._TYPE_LINEAR;
        beforeShapeType = shapeType;
        ChangeShapeType();

        isInitialized = true;
    }

    void Update()
    {
        // Init runs again whenever the flag is false, so the materials exist before any change is
        // written to them.
        if (!isInitialized)
        {
            Init();
        }

        if (beforeBlendType != blendType)
        {
            ChangeBlendType();
        }

        if(beforeShapeType != shapeType)
        {
            ChangeShapeType();
            beforeShapeType = shapeType;
        }

        if(beforeColor != color)
        {
            rend.sharedMaterial.SetColor("_Color", color);
            beforeColor = color;
        }
    }

    public void ResetParameter()
    {
         // The before copies are set equal to the new values, so the next Update finds nothing to
         // apply; the renderer is simply hidden.
         blendType = BlendType.Invalid;
        beforeBlendType = blendType;

        shapeType = ShapeType.Invalid;
        beforeShapeType = shapeType;

        rend.enabled = false;
    }

    private void ChangeShapeType()
    {
        // Every enum name is disabled first, Invalid included, so at most one shape keyword is
        // left enabled, and Invalid leaves none.
        foreach (var modeType in System.Enum.GetValues(typeof(ShapeType)))
        {
            rend.sharedMaterial.DisableKeyword(modeType.ToString());
        }

        if (shapeType == ShapeType.Invalid)
        {
            return;
        }
        rend.sharedMaterial.EnableKeyword(shapeType.ToString());
    }

    private void ChangeBlendType()
    {
        beforeBlendType = blendType;

        UpdateMat();
    }

    private void UpdateMat()
    {
        // Invalid has no case, so currentMat keeps whichever material was set before.
        switch (blendType)
        {
            case BlendType.Add:
                currentMat = addMat;
                break;
            case BlendType.Multiply:
                currentMat = multiplyMat;
                break;
        }

        // The switched-to material may still hold an old shape keyword, so both are cleared, then
        // the current shape and the color are written again, because each material stores its own
        // keywords and _Color.
        ResetCurrentMat();

        rend.sharedMaterial = currentMat;
        ChangeShapeType();
        rend.sharedMaterial.SetColor("_Color", color);
    }

    private void ResetCurrentMat()
    {
        currentMat.DisableKeyword(ShapeType._TYPE_LINEAR.ToString());
        currentMat.DisableKeyword(ShapeType._TYPE_RADIUS.ToString());
    }

    private enum BlendType
    {
        Add,
        Multiply,
        Invalid
    }

    private enum ShapeType
    {
        _TYPE_RADIUS,
        _TYPE_LINEAR,
        Invalid
    }
}
