using System;
using System.Collections;
using System.ComponentModel;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// Class represents a Chart SubAxis collection.
	/// </summary>
	[Description("Chart sub-axes collection.")]
	public class SubAxisCollection : CollectionBase
	{
		#region Fields

		/// <summary>
		/// Parent axis object. Sub-axes for this axis are stored in this collection.
		/// </summary>
		internal Axis parentAxis;

		#endregion // Fields
		
		#region Constructors

		/// <summary>
		/// Default class constructor.
		/// </summary>
		public SubAxisCollection()
		{
			// Items added to this collection get a null parent axis.
			this.parentAxis = null;
		}

		/// <summary>
		/// Sub-axes collection class constructor.
		/// </summary>
		/// <param name="parentAxis">Parent axis.</param>
		internal SubAxisCollection(Axis parentAxis)
		{
			this.parentAxis = parentAxis;
		}
		#endregion

		#region SubAxis Collection Methods

		/// <summary>
		/// Sub-axis collection indexer.
		/// </summary>
		[Description("SubAxis collection indexer. The SubAxis name or index can be provided as a parameter.")]
		public SubAxis this[object parameter]
		{
			get
			{
				if(parameter is int)
				{
					// An index out of range throws ArgumentOutOfRangeException from the list.
					return (SubAxis)List[(int)parameter];
				}
				else if(parameter is string)
				{
					foreach(SubAxis subAxis in this.List)
					{
						// Name lookup here is case-sensitive, while FindByName ignores case under
						// the current culture.
						if(subAxis.Name == (string)parameter)
							return subAxis;
					}

					// Throw exception - Unknown SubAxis name
					throw(new ArgumentException(SR.ExceptionSubAxisInvalid(
						(string)parameter
						)));
				}
				else
				{
					throw(new ArgumentException(SR.ExceptionSubAxisIndexerParametersInvalid));
				}

			}
			set
			{
				int existingItemIndex = -1;
                
				// Check if new SubAxis already exists
				if(value.Name.Length != 0)
				{
					// IndexOf finds this same object already in the list; it does not match other
					// items by name.
					existingItemIndex = List.IndexOf(value);
				}
				else
				{
					// Let's assign a default name for a new SubAxis
					this.AssignUniqueName( value );
				}
                
				// Set new SubAxis to a specified position (numeric or string indexer)
				if(parameter is int)
				{
					// Replacing through List[...] goes through OnSet, not OnInsert, so this check
					// is the only duplicate guard on this path.
					if(existingItemIndex != -1 && existingItemIndex != (int)parameter)
					{
						// throw exception - SubAxis with this name already exists
						throw(new ArgumentException(SR.ExceptionSubAxisNameDuplicated(value.Name)));
					}

					this.List[(int)parameter] = value;

					
				}
				else if(parameter is string)
				{
					int currentIndex = 0;
					foreach(SubAxis subAxis in List)
					{
						if(subAxis.Name == (string)parameter)
						{
							// Make sure that we do not allow duplicate axes
							if(existingItemIndex != -1 && existingItemIndex != currentIndex)
							{
								// throw exception - SubAxis with this name already exists
								throw(new ArgumentException(SR.ExceptionSubAxisNameDuplicated(value.Name)));
							}

							// If no item has the given name, nothing is replaced, but
							// OnDataChanged still runs.
							this.List[currentIndex] = value;
							break;
						}
						++currentIndex;
					}

					
				}
				else
				{
					throw(new ArgumentException(SR.ExceptionSubAxisIndexerParametersInvalid));
				}

				// Notify parent axis about changes
				this.OnDataChanged();
			}
		}


		
		/// <summary>
		/// Removes specified SubAxis by name.
		/// </summary>
		/// <param name="name"><see cref="Dundas.Charting.WebControl.SubAxis"/> name.</param>
		public void Remove(string name)
		{
			SubAxis removeSubAxis = this.FindByName(name);
			// An unknown name is a no-op.
			if(removeSubAxis != null)
				List.Remove(removeSubAxis);
		}

		/// <summary>
		/// Removes specified SubAxis.
		/// </summary>
		/// <param name="SubAxis"><see cref="Dundas.Charting.WebControl.SubAxis"/> to remove.</param>
		public void Remove(SubAxis SubAxis)
		{
			// A null argument is ignored. An item that is not in the collection makes
			// CollectionBase throw ArgumentException.
			if(SubAxis != null)
				List.Remove(SubAxis);
		}

		/// <summary>
		/// Adds new SubAxis to collection.
		/// </summary>
		/// <param name="SubAxis"><see cref="Dundas.Charting.WebControl.SubAxis"/> object to add to collection.</param>
		public int Add(SubAxis SubAxis)
		{
			// Returns the new item's index. OnInsert names it or rejects a duplicate name first.
			return List.Add(SubAxis);
		}

		/// <summary>
		/// Inserts new SubAxis collection.
		/// </summary>
		/// <param name="index">Insert index.</param>
		/// <param name="SubAxis"><see cref="Dundas.Charting.WebControl.SubAxis"/> object to Insert to collection.</param>
		public void Insert(int index, SubAxis SubAxis)
		{
			List.Insert(index, SubAxis);
		}



		
#endregion

		/// <summary>
		/// This method is called when collection is changing.
		/// </summary>
		/// <param name="index">SubAxis index.</param>
		/// <param name="value">New value.</param>
		protected override void OnInsert(int index, object value)
		{
			// Check if user specified a Name for an Axis in a collection
			if(((SubAxis)value).Name.Length == 0)
			{
				// Let's assign a default name for a new Axis
				this.AssignUniqueName((SubAxis)value);
			}
			else
			{
				// Make sure that name of a new SubAxis is not already taken
				if(this.FindByName(((SubAxis)value).Name) != null)
				{
					// throw exception - SubAxis with this name already exists!
					throw(new InvalidOperationException(SR.ExceptionSubAxisNameDuplicated(((SubAxis)value).Name)));
				}
			}

		}
		
		/// <summary>
		/// This method is called after new SubAxis inserted to the collection.
		/// </summary>
		/// <param name="index">New SubAxis index.</param>
		/// <param name="value">New SubAxis object.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			// Runs for Add and Insert after OnInsert accepted the item; this links it to the
			// owning axis.
			SubAxis SubAxis = ((SubAxis)value);

			// Set SubAxis parent axis
			SubAxis.parentAxis = this.parentAxis;
			this.OnDataChanged();
		}

		
		/// <summary>
		/// This method is called after SubAxis removed from the collection.
		/// </summary>
		/// <param name="index">Removed item index.</param>
		/// <param name="value">Removed SubAxis object.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			// Remove parent axis value
			((SubAxis)(value)).parentAxis = null;
			this.OnDataChanged();
		}

		/// <summary>
		/// This method is called after all SubAxes have been removed from the collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			OnDataChanged();
		}

		#region Private Methods

		/// <summary>
		/// This method is called when SubAxis collection changed.
		/// </summary>
		private void OnDataChanged()
		{
		}

		internal void AssignUniqueName(SubAxis subAxis)
		{
			string	newSubAxisName = String.Empty;
			int		SubAxisCounter = 1;
			do
			{
				// evaluate new SubAxis name
				newSubAxisName = "SubAxis" + SubAxisCounter.ToString();
				++SubAxisCounter;
			}
			// The search is capped: after trying SubAxis9999 the loop ends and that name is
			// assigned. With SubAxis1 and SubAxis2 taken, the result is SubAxis3.
			while(	(FindByName(newSubAxisName) != null) &&
				(SubAxisCounter < 10000));

			subAxis.Name = newSubAxisName;
		}

		internal SubAxis FindByName(string name)
		{
		    SubAxis findSubAxis = null;

			// Find Axis with specified name
			for (int index = 0; index < this.List.Count; index++)
			{
				// Case-insensitive, so "subaxis1" blocks the generated name SubAxis1.
				if (string.Compare(this[index].Name, name, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
				{
					// The int index is boxed to object and goes through the numeric branch of the
					// indexer.
					findSubAxis = this[index];
					break;
				}

			}	
			return findSubAxis;
		}
		#endregion
	}
}
