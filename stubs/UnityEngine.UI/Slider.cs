// Stand-in for UnityEngine.UI.Slider: a value kept within 0 to 1.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        [SerializeField] float sliderValue;

        public float value { get => sliderValue; set => sliderValue = Mathf.Clamp01(value); }
    }
}
