/*
 * Enumerations and two contracts used by the mesh and texture combining code. They set lightmap UV
 * handling, log verbosity, output targets, the texture packing algorithm, validation depth and
 * renderer type. They also define a progress callback that takes a message and a float, and the
 * TextureBlender interface for per-shader pixel tinting and material property handling.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping,
        ignore_UV2,
        copy_UV2_unchanged,
        generate_new_UV2_layout,
        copy_UV2_unchanged_to_separate_rects
    }

    /// <summary>
    /// Levels ascend from none to trace, so a numeric comparison such as level &gt;= info covers
    /// info, debug and trace.
    /// </summary>
    public enum MB2_LogLevel
    {
        none,
        error,
        warn,
        info,
        debug,
        trace
    }

    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject,
        bakeMeshAssetsInPlace,
        bakeIntoPrefab
    }

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures,
        MeshBakerTexturePacker,
        MeshBakerTexturePacker_Fast
    }

    public enum MB2_ValidationLevel
    {
        none,
        quick,
        robust
    }

    public enum MB_ObjsToCombineTypes
    {
        prefabOnly,
        sceneObjOnly,
        dontCare
    }

    /// <summary>
    /// bakeIntoPrefab is 0 here but 2 in MB2_OutputOptions, so casting between the two enums
    /// changes the meaning.
    /// </summary>
    public enum MB_OutputOptions
    {
        bakeIntoPrefab,
        bakeMeshsInPlace,
        bakeTextureAtlasesOnly,
        bakeIntoSceneObject
    }

    public enum MB_RenderType
    {
        meshRenderer,
        skinnedMeshRenderer
    }

    public delegate void ProgressUpdateDelegate(string msg, float progress);

    /// <summary>
    /// DoesShaderNameMatch tests a shader name, and the other members tint single pixels, compare
    /// and copy non-texture material properties, and give a fallback color when a property has no
    /// texture.
    /// </summary>
    public interface TextureBlender
    {
        bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        bool NonTexturePropertiesAreEqual(Material a, Material b);
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }
}
