/*
 * Extension methods that store Unity Vector2, Vector3 and Vector4 values in RTData as RTVector
 * components and read them back as floats; the setters return the same RTData so calls can be
 * chained.
 */
using UnityEngine;
using GameSparks.RT;

public static class RTDataExtensions {

	public static RTData SetVector2(this RTData data, uint index, Vector2 vector2){
		data.SetRTVector(index, new RTVector(vector2.x, vector2.y));
		return data;
	}

	public static Vector2? GetVector2(this RTData data, uint index){
		// When no vector is stored at index, GetRTVector gives null and this method returns null
		// as well.
		if(data.GetRTVector(index) != null){
			var vector = data.GetRTVector(index).Value;
			return new Vector2((float)vector.x, (float)vector.y);
		}
		return null;
	}

	public static RTData SetVector3(this RTData data, uint index, Vector3 vector3){
		data.SetRTVector(index, new RTVector(vector3.x, vector3.y, vector3.z));
		return data;
	}

	public static Vector3? GetVector3(this RTData data, uint index){
		if(data.GetRTVector(index) != null){
			var vector = data.GetRTVector(index).Value;
			// A vector that holds only x and y has no z, so it cannot form a Vector3 and null is
			// returned.
			if(vector.z == null){
				return null;
			}
			return new Vector3((float)vector.x, (float)vector.y, (float)vector.z);
		}
		return null;
	}

	public static RTData SetVector4(this RTData data, uint index, Vector4 vector4){
		data.SetRTVector(index, new RTVector(vector4.x, vector4.y, vector4.z, vector4.w));
		return data;
	}

	public static Vector4? GetVector4(this RTData data, uint index){
		if(data.GetRTVector(index) != null){
			var vector = data.GetRTVector(index).Value;
			if(vector.w == null){
				return null;
			}
			return new Vector4((float)vector.x, (float)vector.y, (float)vector.z, (float)vector.w);
		}
		return null;
	}
	
}
