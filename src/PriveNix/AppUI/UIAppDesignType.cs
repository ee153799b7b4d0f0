namespace PriveNix.AppUI {
    /// <summary>
    /// Wide design for 4:3 and 3:2 screens, Narrow for the rest (CamerasManager.UIDesignType).
    /// Unknown (0) means not computed yet.
    /// </summary>
    public enum UIAppDesignType {
        Unknown,
        Wide,
        Narrow
    }
}
