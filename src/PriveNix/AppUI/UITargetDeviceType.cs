namespace PriveNix.AppUI {
    /// <summary>
    /// UI layout family of the screen (CamerasManager.UIDeviceType). Unknown (0) means not computed yet.
    /// </summary>
    public enum UITargetDeviceType {
        Unknown,
        FourToThree,
        ThreeToTwo,
        SixteenToNine
    }
}
