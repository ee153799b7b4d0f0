using System;
using PriveNix.ObjectPlacement;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace PriveNix{
	/// <summary>
	/// An axis-aligned rectangle stored as its lower-left corner and size, with y growing upward.
	/// The center is kept alongside it.
	/// </summary>
	public struct RectObject{
		private float _x;
		private float _y;
		public float width;
		public float height;
		public Vector2 center;

		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// </summary>
		/// <param name="left">left border.</param>
		/// <param name="bottom">bottom border.</param>
		/// <param name="width">width.</param>
		/// <param name="height">height.</param>
		public RectObject(float left, float bottom, float width, float height){
			// The center is stored separately. Changing width or height later does not update it
			// or the borders' reference point.
			center = new Vector2(left + width / 2, bottom + height / 2);
			_x = left;
			_y = bottom;
			this.width = width;
			this.height = height;
		}


		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// Rect is square.
		/// </summary>
		/// <param name="left">left border.</param>
		/// <param name="bottom">bottom border.</param>
		/// <param name="size">length of sides.</param>
		public RectObject(float left, float bottom, float size){
			center = new Vector2(left + size / 2, bottom + size / 2);
			_x = left;
			_y = bottom;
			width = size;
			height = size;
		}


		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// </summary>
		/// <param name="left">left border.</param>
		/// <param name="bottom">bottom border.</param>
		/// <param name="size">Size of the object.</param>
		public RectObject(float left, float bottom, Vector2 size){
			center = new Vector2(left + size.x / 2, bottom + size.y / 2);
			_x = left;
			_y = bottom;
			width = size.x;
			height = size.y;
		}

		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// </summary>
		/// <param name="center">Center of the object</param>
		/// <param name="width">width.</param>
		/// <param name="height">height.</param>
		public RectObject(Vector2 center, float width, float height){
			this.center = new Vector2(center.x, center.y);
			// Derives the lower-left corner from the center. A center of (10,10) and a size of 4
			// by 2 gives a corner of (8,9).
			_x = center.x - width / 2;
			_y = center.y - height / 2;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// </summary>
		/// <param name="center">Center of the object</param>
		/// <param name="width">width.</param>
		/// <param name="height">height.</param>
		public RectObject(Vector3 center, float width, float height){
			this.center = new Vector2(center.x, center.y);
			_x = center.x - width / 2;
			_y = center.y - height / 2;
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// </summary>
		/// <param name="center">Center of the object</param>
		/// <param name="size">Size of the object.</param>
		public RectObject(Vector3 center, Vector2 size){
			this.center = new Vector2(center.x, center.y);
			_x = center.x - size.x / 2;
			_y = center.y - size.y / 2;
			width = size.x;
			height = size.y;
		}

		/// <summary>
		/// Initializes a new instance of the RectObject structure.
		/// </summary>
		/// <param name="center">Center of the object</param>
		/// <param name="size">Size of the object.</param>
		public RectObject(Vector2 center, Vector2 size){
			this.center = new Vector2(center.x, center.y);
			_x = center.x - size.x / 2;
			_y = center.y - size.y / 2;
			width = size.x;
			height = size.y;
		}

		/// <summary>
		/// X
		/// </summary>
		/// <value>REturns left border.</value>
		public float xMin{
			get{ return _x; }
		}

		/// <summary>
		/// X
		/// </summary>
		/// <value>Returns right border.</value>
		public float xMax{
			get{ return _x + width; }
		}

		/// <summary>
		/// Y
		/// </summary>
		/// <value>Returns bottom border.</value>
		public float yMin{
			get{ return _y; }
		}

		/// <summary>
		/// Y
		/// </summary>
		/// <value>REturns tup border.</value>
		public float yMax{
			get{ return _y + height;}
		}


		/// <summary>
		/// Refreshes the borders based on new center and size.
		/// </summary>
		/// <param name="center">Center coordinates.</param>
		public void Refresh(Vector3 center){
			// Keeps the current width and height and moves the rectangle so it is centred on the
			// new point.
			this.center = new Vector2(center.x, center.y);
			_x = center.x - width / 2;
			_y = center.y - height / 2;
		}


		/// <summary>
		/// Tells if the object contains passed coordinates.
		/// </summary>
		/// <returns>True if object contains point.</returns>
		/// <param name="point">Point.</param>
		public bool Contains(Vector2 point){
			// Points exactly on the borders count as inside.
			if (point.x >= _x && point.y >= _y && point.x <= xMax && point.y <= yMax){
				return true;
			}
			return false;
		}


		/// <summary>
		/// Tells if the object contains passed coordinates, z is ignored.
		/// </summary>
		/// <returns>True if object contains point.</returns>
		/// <param name="point">Point.</param>
		public bool Contains(Vector3 point){
			if (Contains(new Vector2(point.x, point.y))){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts the RectObject to unity rect.
		/// </summary>
		/// <returns>The to unity rect.</returns>
		public Rect ConvertToUnityRect(){
			// Flips to a top-left origin using Screen.height. This is meaningful only when the
			// rectangle is in screen pixels.
			return new Rect(_x, Screen.height - yMax, width, height);
		}


		/// <summary>
		/// Keeps point in the Rect.
		/// </summary>
		/// <param name="point">Point.</param>
		public Vector2 KeepPointIn(Vector2 point){
			// Clamps each axis on its own, so a point outside the rectangle moves to the nearest
			// edge or corner.
			if (point.x < _x){
				point.x = _x;
			} else if(point.x > xMax){
				point.x = xMax;
			}
			if (point.y < _y){
				point.y = _y;
			} else if(point.y > yMax){
				point.y = yMax;
			}
			return point;
		}


		/// <summary>
		/// Keeps point in the Rect.
		/// </summary>
		/// <param name="point">Point.</param>
		public Vector3 KeepPointIn(Vector3 point){
			// z passes through unchanged.
			Vector2 vec = KeepPointIn(new Vector2(point.x, point.y));
			return new Vector3(vec.x, vec.y, point.z);
		}


		/// <summary>
		/// Gets the corner coordinates.
		/// </summary>
		/// <returns>coordinates.</returns>
		/// <param name="anchor">Anchor.</param>
		public Vector2 GetCornerCoords(ObjectAnchor anchor){
			// An anchor not listed below returns (0,0).
			Vector2 result = Vector2.zero;
			switch (anchor){
				case ObjectAnchor.UpperLeft:
					result = new Vector2(xMin, yMax);
					break;
				case ObjectAnchor.UpperCenter:
					result = new Vector2(center.x, yMax);
					break;
				case ObjectAnchor.UpperRight:
					result = new Vector2(xMax, yMax);
					break;
				case ObjectAnchor.MiddleLeft:
					result = new Vector2(xMin, center.y);
					break;
				case ObjectAnchor.MiddleCenter:
					result = new Vector2(center.x, center.y);
					break;
				case ObjectAnchor.MiddleRight:
					result = new Vector2(xMax, center.y);
					break;
				case ObjectAnchor.LowerLeft:
					result = new Vector2(xMin, yMin);
					break;
				case ObjectAnchor.LowerCenter:
					result = new Vector2(center.x, yMin);
					break;
				case ObjectAnchor.LowerRight:
					result = new Vector2(xMax, yMin);
					break;
			}
			return result;
		}


		/// <summary>
		/// Returns random point within object.
		/// </summary>
		/// <returns>The random point.</returns>
		/// <param name="inPercents">If true shouldOneSideShift are in percents, otherwise it's absolut value.</param>
		/// <param name="xOneSideShift">shouldOneSideShift on one side in x coord.</param>
		/// <param name="yOneSideShift">shouldOneSideShift on one side in y coord.</param>
		public Vector2 RandomElement(bool inPercents, float xOneSideShift, float yOneSideShift){
			// In percent mode, a shift of 0.1 trims 10% of the side from each end. A shift of 0.5
			// or more makes the range collapse or invert.
			return inPercents ?
                new Vector2(UnityEngine.Random.Range(xMin + width * xOneSideShift, xMax - width * xOneSideShift),
                    UnityEngine.Random.Range(yMin + height * yOneSideShift, yMax - height * yOneSideShift))
                : new Vector2(UnityEngine.Random.Range(xMin + xOneSideShift, xMax - xOneSideShift),
                    UnityEngine.Random.Range(yMin + yOneSideShift, yMax - yOneSideShift));
		}


		/// <summary>
		/// Returns random point within object.
		/// </summary>
		/// <returns>The random point.</returns>
		/// <param name="inPercents">If true shouldOneSideShift are in percents, otherwise it's absolut value.</param>
		/// <param name="oneSideShift">shouldOneSideShift on one side in both coordinates.</param>
		public Vector2 RandomElement(bool inPercents, Vector2 oneSideShift){
			return RandomElement(inPercents, oneSideShift.x, oneSideShift.y);
		}


		/// <summary>
		/// Returns random point within object.
		/// </summary>
		/// <returns>The random point.</returns>
		public Vector2 RandomElement(){
			return RandomElement(false, 0, 0);
		}
	}
}
