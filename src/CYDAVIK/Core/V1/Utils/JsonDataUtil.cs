/*
 * Reads typed values from a LitJson object and returns the given default whenever the key is
 * missing or the value cannot be cast to the wanted type.
 */
using LitJson;
using System;

namespace CYDAVIK.Core.V1.Utils
{
	public class JsonDataUtil{

		public static string StringGet(JsonData aJsonData, string aKey, string aValueDefault){

			string m_return = aValueDefault;
			try
			{
				m_return = (string)aJsonData[aKey];
			}
			catch (Exception )
			{
			}

			return m_return;

		}

		public static int IntGet(JsonData aJsonData, string aKey, int aValueDefault){

			int m_return = aValueDefault;
			try
			{
				m_return = (int)aJsonData[aKey];
			}
			catch (Exception )
			{
			}

			return m_return;

		}

		public static float FloatGet(JsonData aJsonData, string aKey, float aValueDefault){

			float m_return = aValueDefault;
			try
			{
				JsonData value = aJsonData[aKey];
				// Doubles are narrowed to float, ints are converted directly, and anything else is
				// read as long. A JSON 3 gives 3f, and a string falls back to the default.
				m_return = value.IsDouble ? (float)(double)value : value.IsInt ? (int)value : (long)value;
			}
			catch (Exception )
			{
			}

			return m_return;

		}
	}
}
