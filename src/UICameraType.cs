/// <summary>
/// Cameras a CameraSizeController registers in CamerasManager.CamerasDictionary (one controller per type).
/// </summary>
public enum UICameraType {
    Main,
    GUI
}
