/*
 * Static helpers that render vectors, arrays, lists and dictionaries as bracketed, comma-separated
 * text for the models' ToString overrides. Every collection overload returns an empty string for
 * null and "[]" for an empty collection, so the two cases can be told apart in output.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelteVia
{
	public class Model
	{
		public static string ToString(Vector3 data)
		{
			return "[x=" + data.x + ", y=" + data.y +", z=" + data.z + "]";
		}
		
		public static string ToString(float[] data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				for(int i=0;i<data.Length;i++)
				{
					if(i>0)s+=",";
					s+=data[i];
				}
				s+="]";
				return s;
			}
		}
		
		public static string ToString(string[] data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				for(int i=0;i<data.Length;i++)
				{
					if(i>0)s+=",";
					s+=data[i];
				}
				s+="]";
				return s;
			}
		}

		public static string ToString(string[,] data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				// Each row becomes its own bracketed group: a 2x1 array {{a},{b}} prints as
				// [[a],[b]].
				for(int i=0;i<data.GetLength(0);i++)
				{
					if(i>0)s+=",";
					s+="[";
					for(int j=0;j<data.GetLength(1);j++)
					{
						if(j>0)s+=",";
						s+=data[i,j];
					}
					s+="]";
				}
				s+="]";
				return s;
			}
		}
		
		public static string ToString(Dictionary<string,long> data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				// zero stays true until the first pair is written, so commas go only between
				// pairs; order follows the dictionary's enumeration.
				bool zero = true;
				foreach(KeyValuePair<string, long> pair in data)
				{
					if(!zero)s+=",";
					else zero=false;
					s+="["+pair.Key+","+pair.Value+"]";
				}
				s+="]";
				return s;
			}
		}
		
		public static string ToString(object[] data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				for(int i=0;i<data.Length;i++)
				{
					if(i>0)s+=",";
					// Elements are appended through string concatenation, so each uses its own
					// ToString and a null element adds nothing.
					s+=data[i];
				}
				s+="]";
				return s;
			}
		}

		public static string ToString(Dictionary<string,TournamentPlayerStatsModel> data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				bool zero = true;
				foreach(KeyValuePair<string, TournamentPlayerStatsModel> pair in data)
				{
					if(!zero)s+=",";
					else zero=false;
					s+="["+pair.Key+","+pair.Value.ToString()+"]";
				}
				s+="]";
				return s;
			}
		}

		/// <summary>
		/// Returns object, though the value is always a string; callers here pass it straight to
		/// string.Format.
		/// </summary>
		public static object ToString(List<string> data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				for(int i=0;i<data.Count;i++)
				{
					if(i>0)s+=",";
					s+=data[i];
				}
				s+="]";
				return s;
			}
		}
		
		public static object ToString(List<object> data)
		{
			if(data==null)return string.Empty;
			else
			{
				string s = "[";
				for(int i=0;i<data.Count;i++)
				{
					if(i>0)s+=",";
					s+=data[i];
				}
				s+="]";
				return s;
			}
		}
	}
}
