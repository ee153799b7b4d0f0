/*
 * Static accessors for Unity components that return a fallback value on failure. They cover
 * renderers and their world bounds, materials and their color, box colliders, particle systems and
 * legacy Animation sampling. Each method wraps its Unity calls in a try block. An exception from a
 * null or destroyed object or a missing component becomes a fallback value (null, false, zero,
 * empty Bounds, black or an empty string), with a warning logged only when Debug.isDebugBuild is
 * true. String overloads resolve the object with GameObject.Find and pass it on, so their fallback
 * usually comes from the method they call.
 */
using UnityEngine;


public static class SafeCompHandler
{
	#region Renderer

	/// <summary>
	/// Looks only at obj itself, not its children; a null obj throws inside the try and ends as a
	/// null result.
	/// </summary>
	public static Renderer GetObjRend(this GameObject obj)
	{
		try
		{
			return obj.GetComponent<Renderer>();
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjRend() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	/// <summary>
	/// GameObject.Find returns null for an unknown name or an inactive object, which GetObjRend
	/// then turns into a null result.
	/// </summary>
	public static Renderer GetObjRend(string objName)
	{
		return GetObjRend(GameObject.Find(objName));
	}


	/// <summary>
	/// Gives false both for an object without a Renderer and for a null or destroyed obj, so the
	/// two cases look the same to the caller.
	/// </summary>
	public static bool DoesObjHaveRend(GameObject obj)
	{
		try
		{
			return (obj.GetComponent<Renderer>() != null);
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("DoesObjHaveRend() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}


	/// <summary>
	/// Renderer.bounds is the world-space axis-aligned box; a null renderer gives a default Bounds
	/// with zero center and zero size.
	/// </summary>
	public static Bounds GetRendBounds(this Renderer rend)
	{
		try
		{
			return rend.bounds;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetRendBounds() failed! " + e + " At " + Time.time);
			}
			return new Bounds();
		}
	}


	public static Bounds GetRendBounds(this GameObject obj)
	{
		return GetRendBounds(GetObjRend(obj));
	}


	public static Bounds GetRendBounds(string objName)
	{
		return GetRendBounds(GetObjRend(objName));
	}


	/// <summary>
	/// Divides the world bounds by the object's own localScale only, so scale inherited from
	/// parents stays in the result. Example: bounds size (4, 2, 1) and localScale (2, 2, 1) give
	/// (2, 1, 1). A zero scale component is a float division by zero and gives infinity or NaN
	/// rather than reaching the catch.
	/// </summary>
	public static Vector3 GetRendSize(this GameObject obj, bool takeScaleAway = false)
	{
		try
		{
			// For a null obj this step gives zero size without throwing; only the scale branch
			// then throws and returns Vector3.zero.
			Vector3 rendSize = GetRendBounds(obj).size;
			if (takeScaleAway)
			{
				Vector3 objScale = obj.transform.localScale;
				rendSize.x /= objScale.x;
				rendSize.y /= objScale.y;
				rendSize.z /= objScale.z;
			}
			return rendSize;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetRendSize() failed! " + e + " At " + Time.time);
			}
			return Vector3.zero;
		}
	}


	public static Vector3 GetRendSize(string objName, bool takeScaleAway = false)
	{
		try
		{
			return GetRendSize(GameObject.Find(objName), takeScaleAway);
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetRendSize() failed! " + e + " At " + Time.time);
			}
			return Vector3.zero;
		}
	}


	/// <summary>
	/// Merges the world bounds of the Renderers on obj and its children into one box, with inactive
	/// ones left out by GetComponentsInChildren's default. With no Renderer at all, renderers[0]
	/// throws and the catch returns an empty Bounds.
	/// </summary>
	public static Bounds GetBoundsOfObjectGroupInWorldSpace(GameObject obj)
	{
		try
		{
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
			Renderer firstRend = renderers[0];
			Bounds encapsulatedBounds = firstRend.bounds;
			foreach (var rend in renderers)
			{
				if (rend == firstRend) continue;
				// Encapsulate grows the box to cover both. Example: a 2-unit cube centered at x 0
				// and one at x 3 give min x -1 and max x 4, so center 1.5 and size 5.
				encapsulatedBounds.Encapsulate(rend.bounds);
			}
			return encapsulatedBounds;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetBoundsOfObjectGroupInWorldSpace() failed! " + e + " At " + Time.time);
			}
			return new Bounds();
		}
	}


	/// <summary>
	/// Only the Renderer directly on each excluded object is removed; Renderers on its children
	/// still count. Null entries give a null renderer and are not added.
	/// </summary>
	public static Bounds GetBoundsOfObjectGroupInWorldSpace(this GameObject obj, GameObject[] objsToExclude)
	{
		try
		{
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();

			System.Collections.Generic.List<Renderer> rendersToExclude = new System.Collections.Generic.List<Renderer>();
			if (objsToExclude != null)
			{
				foreach (var obj2exclude in objsToExclude)
				{
					Renderer excRend = GetObjRend(obj2exclude);
					if (excRend != null)
					{
						rendersToExclude.Add(excRend);
					}
				}
			}

			// The first renderer not excluded seeds the bounds (none left throws into the catch)
			// and is skipped in the loop.
			Renderer firstRend = System.Array.Find(renderers, r => !rendersToExclude.Contains(r));
			// Putting the seed into the exclusion list makes the loop skip it without a separate
			// check.
			rendersToExclude.Add(firstRend);
			Bounds encapsulatedBounds = firstRend.bounds;
			foreach (var rend in renderers)
			{
				if (rendersToExclude.Contains(rend)) continue;
				encapsulatedBounds.Encapsulate(rend.bounds);
			}
			return encapsulatedBounds;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetBoundsOfObjectGroupInWorldSpace() failed! " + e + " At " + Time.time);
			}
			return new Bounds();
		}
	}


	/// <summary>
	/// An empty group yields zero size, since the inner call already catches and returns an empty
	/// Bounds.
	/// </summary>
	public static Vector3 GetSizeOfObjectGroup(GameObject obj)
	{
		try
		{
			var bounds = GetBoundsOfObjectGroupInWorldSpace(obj);
			return bounds.size;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetSizeOfObjectGroup() failed! " + e + " At " + Time.time);
			}
			return Vector3.zero;
		}
	}

	#endregion

	#region Material

	/// <summary>
	/// Renderer.material gives this renderer its own material instance, so edits reach only this
	/// object; GetObjSharedMat returns the shared asset, whose edits reach every renderer using it.
	/// </summary>
	public static Material GetObjMat(GameObject obj)
	{
		try
		{
			return obj.GetComponent<Renderer>().material;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjMat() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	public static Material GetObjMat(Transform tr)
	{
		try
		{
			return tr.GetComponent<Renderer>().material;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjMat() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	public static Material GetObjMat(string objName)
	{
		try
		{
			return GetObjMat( GameObject.Find(objName) );
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjMat() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	public static Material GetObjSharedMat(GameObject obj)
	{
		try
		{
			return obj.GetComponent<Renderer>().sharedMaterial;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjSharedMat() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	public static Material GetObjSharedMat(string objName)
	{
		try
		{
			return GetObjSharedMat( GameObject.Find(objName) );
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjSharedMat() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	/// <summary>
	/// Transform.Find matches a child name or a slash path below parentTr. No match passes a null
	/// Transform on, which the Transform overload turns into a null result.
	/// </summary>
	public static Material GetChildMat(Transform parentTr, string childName)
	{
		try
		{
			return GetObjMat( parentTr.Find(childName) );
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetChildMat() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	/// <summary>
	/// A null material returns black, which a caller can't tell apart from a real black color.
	/// </summary>
	public static Color GetMatColor(Material mat)
	{
		try
		{
			return mat.color;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetMatColor() failed! " + e + " At " + Time.time);
			}
			return Color.black;
		}
	}


	public static float GetMatAlpha(Material mat)
	{
		try
		{
			Color matColor = mat.color;
			return matColor.a;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetMatColor() failed! " + e + " At " + Time.time);
			}
			return 0f;
		}
	}


	/// <summary>
	/// Color is a struct, so the color is read, its alpha changed on the copy and written back;
	/// assigning to mat.color.a directly would not compile. The alpha value is not clamped here.
	/// </summary>
	public static bool SetMatAlpha(Material mat, float alpha)
	{
		try
		{
			Color matColor = mat.color;
			matColor.a = alpha;
			mat.color = matColor;
			return true;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("SetMatAlpha() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}

	#endregion

	#region Collider

	public static BoxCollider GetObjBoxColl(GameObject obj)
	{
		try
		{
			return obj.GetComponent<BoxCollider>();
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjBoxColl() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	public static bool EnableBoxColl(BoxCollider coll, bool value)
	{
		try
		{
			coll.enabled = value;
			return true;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("EnableBoxColl() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}

	#endregion

	#region Particles

	public static ParticleSystem GetObjParticles(GameObject obj)
	{
		try
		{
			return obj.GetComponent<ParticleSystem>();
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjParticles() failed! " + e + " At " + Time.time);
			}
			return null;
		}
	}


	public static ParticleSystem GetObjParticles(string objName)
	{
		return GetObjParticles(GameObject.Find(objName));
	}





	/// <summary>
	/// Play(withChildren) also starts particle systems on child objects. A name with no matching
	/// object or no ParticleSystem makes the call throw, and the method returns false.
	/// </summary>
	public static bool PlayObjParticles(string objName, bool withChildren = true)
	{
		try
		{
			GetObjParticles(objName).Play(withChildren);
			return true;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetObjParticles() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}

	#endregion

	#region Animation

	/// <summary>
	/// Returns the name of the first state found playing, so with several clips blending only one
	/// is reported; none playing gives an empty string.
	/// </summary>
	public static string GetPlayingAnimClip(Animation animComp)
	{
		try
		{
			foreach (AnimationState animState in animComp)
			{
				if (animComp.IsPlaying(animState.name)) return animState.name;
			}
			return string.Empty;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("GetPlayingAnimClip() failed! " + e + " At " + Time.time);
			}
			return string.Empty;
		}
	}


	/// <summary>
	/// Poses the object at the given time without playing. The state is enabled only around Sample,
	/// which applies all enabled states, and is then disabled so it does not keep advancing. An
	/// unknown clip name gives a null state, throws and returns false.
	/// </summary>
	public static bool SampleAnimation(Animation animComp, string clipName, float time)
	{
		try
		{
			animComp[clipName].time = time;
			animComp[clipName].enabled = true;
			animComp.Sample();
			animComp[clipName].enabled = false;
			return true;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("SampleAnimation() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}


	public static bool SampleAnimation(Animation animComp, string clipName)
	{
		try
		{
			return SampleAnimation(animComp, clipName, 0f);
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("SampleAnimation() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}


	/// <summary>
	/// Snaps the playing clip back to its time 0 pose. Returns true when nothing is playing and
	/// also when SampleAnimation fails, since that result is not checked.
	/// </summary>
	public static bool SamplePlayingAnimation(Animation animComp)
	{
		try
		{
			string clipName = GetPlayingAnimClip(animComp);
			if (!string.IsNullOrEmpty(clipName))
			{
				SampleAnimation(animComp, clipName);
			}
			return true;
		}
		catch (System.Exception e)
		{
			if(Debug.isDebugBuild)
			{
				Debug.LogWarning("SamplePlayingAnimation() failed! " + e + " At " + Time.time);
			}
			return false;
		}
	}

	#endregion
}
