// Stand-ins for the Colorful image effects (a renderer's part): behaviours with nothing but
// enabled.
using UnityEngine;

public class CC_AnalogTV : MonoBehaviour { }

public class CC_BrightnessContrastGamma : MonoBehaviour { }

public class CC_Blend : MonoBehaviour { }

public class CC_PhotoFilter : MonoBehaviour { }

public class CC_FastVignette : MonoBehaviour { }
