// Stand-in for the VR UI kit's widgets (namespace VRUiKits.Utils) that the settings menu uses. Choosing an
// option, by the player or through SetOption, raises OnOptionSelected with its index.
using System;
using UnityEngine;

namespace VRUiKits.Utils
{
    public class OptionsManager : MonoBehaviour
    {
        public event Action<int> OnOptionSelected;

        public void SetOption(int index) => OnOptionSelected?.Invoke(index);
    }

    public class SliderProgressBar : MonoBehaviour
    {
        public float Value;
    }
}
