/*
 * Typed list of HalfBitCollection objects built on CollectionBase, with casting accessors and a
 * method that merges the display data of all members into one AnalysisOutputData.
 */
using System;
using System.Collections;
namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
	public class HalfBitCollectionList : System.Collections.CollectionBase
	{
		#region IList Member

		public virtual bool IsFixed 
		{
			get { return false; }
		}

		public virtual bool IsReadOnly 
		{
			get { return false; }
		}

		public virtual HalfBitCollection this[int index] 
		{
			get 
			{ 
				return (HalfBitCollection)List[index]; 
			}
			set 
			{ 
				List[index] = value; 
			}
		}

		public virtual bool Contains(HalfBitCollection item)
		{
			return List.Contains(item);
		}

		public virtual int IndexOf(HalfBitCollection item)
		{
			return List.IndexOf(item);
		}

		public virtual int Add(HalfBitCollection item)
		{
			return List.Add(item);
		}

		/// <summary>
		/// Both AddRange overloads write to InnerList, which skips the OnValidate and OnInsert
		/// hooks that Add and Insert pass through via List.
		/// </summary>
		public virtual void AddRange(HalfBitCollectionList collection)
		{
			this.InnerList.AddRange(collection);
		}

		public virtual void AddRange(HalfBitCollection[] collection)
		{
			this.InnerList.AddRange(collection);
		}

		public virtual void Insert(int index, HalfBitCollection item)
		{
			List.Insert(index, item);
		}

		public virtual void Remove(HalfBitCollection item)
		{
			List.Remove(item);
		}

		public virtual void CopyTo( Array array, int index)
		{
			List.CopyTo(array, index);
		}

		#endregion 

		#region helper functions

		/// <summary>
		/// Builds one sub-result per member, in list order; a member that is empty gives null. The
		/// whole array is handed to Append on a result created with a count of 0.
		/// </summary>
		public AnalysisOutputData GetAnalysisOutputData()
		{
			AnalysisOutputData[] subResults = new AnalysisOutputData[this.Count];
			for(int i=0; i<this.Count; i++)
				subResults[i] = this[i].GetAnalysisOutputData();
			AnalysisOutputData result =  new AnalysisOutputData(0, "E", null);
			result.Append(subResults);
			return result;
		}
		#endregion
	}
}
