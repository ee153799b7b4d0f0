namespace PriveNix.ObjectPlacement {
    /// <summary>
    /// The nine anchor points of a rect (RectObject.GetCornerCoords, CameraSizeController.anchor).
    /// </summary>
    public enum ObjectAnchor {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
