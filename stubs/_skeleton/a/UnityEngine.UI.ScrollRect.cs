using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace UnityEngine.UI
{
    // SKELETON (throwaway, generated from gaps.md; replace with the real code)
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public MovementType movementType { get; set; }
        // SKELETON (throwaway, generated from gaps.md; replace with the real code)
        public enum MovementType
        {
            Elastic, Unrestricted
        }
    }
}
