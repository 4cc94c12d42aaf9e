// Stand-in for the Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): a volume's profile and effect parameters as stored values.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
    }

    public sealed class FloatParameter : ParameterOverride<float> { }

    public sealed class BoolParameter : ParameterOverride<bool> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;

        public BoolParameter enabled = new BoolParameter { value = true };
    }

    public sealed class AmbientOcclusion : PostProcessEffectSettings { }

    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter contrast = new FloatParameter();

        public FloatParameter postExposure = new FloatParameter();
    }

    public sealed class ChromaticAberration : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var setting in settings)
                if (setting is T found) { outSetting = found; return true; }
            outSetting = null;
            return false;
        }
    }

    /// <summary>
    /// A new volume here starts with a profile that already holds ambient occlusion, color grading
    /// and chromatic aberration, whereas in the Post Processing Stack v2 a volume with no shared
    /// profile gives an empty profile.
    /// </summary>
    public sealed class PostProcessVolume : MonoBehaviour
    {
        /// <summary>The camera's profile: one of each effect the game changes, ambient occlusion first.</summary>
        public PostProcessProfile profile { get; set; } = new PostProcessProfile
        {
            settings = { new AmbientOcclusion(), new ColorGrading(), new ChromaticAberration() }
        };
    }
}
