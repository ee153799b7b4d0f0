/// <summary>
/// Keys of CamerasManager.MessagesDictionary (the Messenger event names of the camera system).
/// </summary>
public enum CameraMessages {
    CameraIsStabilizied,
    PlaceFloatingObjects
}
