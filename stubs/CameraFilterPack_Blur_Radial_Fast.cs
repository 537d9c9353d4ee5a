// Stand-in for the camera filter pack's radial blur effect: its intensity, with nothing drawn.
public class CameraFilterPack_Blur_Radial_Fast : UnityEngine.MonoBehaviour {
    public float Intensity;
}
