using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Controls.Editors.Primitives;
using System.Reflection;


namespace Infragistics.Controls.Editors
{
	/// <summary>
	/// Provides the logic for editing a property.
	/// </summary>
	public class PropertyGridPropertyItem : PropertyGridItem
	{
		#region Member Variables

		object _sourceObject;
		List<PropertyGridPropertyItem> _mergedChildren;
		PropertyGridEditorBindingAdapter _bindingAdapter;
		PropertyGridTypeEditorBase _typeEditor;
		ListType? _listType;
		Type _listEntryType;
		System.Nullable<PropertyKindEnum> _propertyKind;
		PropertyDescriptor _propertyDescriptor;
		TypeConverter _typeConverter;
		ListTypeDescriptor _customListTypeDescriptor;
		bool? _isAttachedProperty;
		object _editorElementState;
		bool? _areStandardValuesSupported;
		List<object> _standardValues;
		DefaultValueAttribute _defaultValueAttribute;
		ValueResetMode _valueResetMode;
		bool _sourceObjectHasShouldSerializeMethod;

		bool _ignoreValuePropertyChange;
		bool _isMergable = true;

		private enum ValueResetMode { None = 0, DefaultValueAttribute = 1, PropertyDescriptor = 2 }

		#endregion // Member Variables

		#region Dependency Properties

		internal static readonly DependencyPropertyKey CanAddEntryToListPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("CanAddEntryToList",
			typeof(bool), typeof(PropertyGridPropertyItem), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the 'CanAddEntryToList' dependency property.
		/// </summary>
		public static readonly DependencyProperty CanAddEntryToListProperty =
			CanAddEntryToListPropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey CanCreateExpandableObjectInstancePropertyKey = DependencyPropertyUtilities.RegisterReadOnly("CanCreateExpandableObjectInstance",
			typeof(bool), typeof(PropertyGridPropertyItem), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the 'CanCreateExpandableObjectInstance' dependency property.
		/// </summary>
		public static readonly DependencyProperty CanCreateExpandableObjectInstanceProperty =
			CanCreateExpandableObjectInstancePropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey CanRemoveEntriesFromListPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("CanRemoveEntriesFromList",
			typeof(bool), typeof(PropertyGridPropertyItem), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the 'CanRemoveEntriesFromList' dependency property.
		/// </summary>
		public static readonly DependencyProperty CanRemoveEntriesFromListProperty =
			CanRemoveEntriesFromListPropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey CanResetValuePropertyKey = DependencyPropertyUtilities.RegisterReadOnly("CanResetValue",
			typeof(bool), typeof(PropertyGridPropertyItem), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the 'CanResetValue' dependency property.
		/// </summary>
		public static readonly DependencyProperty CanResetValueProperty =
			CanResetValuePropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey ExpandableObjectValueDescriptionPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("ExpandableObjectValueDescription",
			typeof(string), typeof(PropertyGridPropertyItem), null, null);

		/// <summary>
		/// Identifies the 'ExpandableObjectValueDescription' dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandableObjectValueDescriptionProperty =
			ExpandableObjectValueDescriptionPropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey IsRemoveableFromListPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("IsRemoveableFromList",
			typeof(bool), typeof(PropertyGridPropertyItem), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the 'IsRemoveableFromList' dependency property.
		/// </summary>
		public static readonly DependencyProperty IsRemoveableFromListProperty =
			IsRemoveableFromListPropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey IsValueResetSupportedPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("IsValueResetSupported",
			typeof(bool), typeof(PropertyGridPropertyItem), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the 'IsValueResetSupported' dependency property.
		/// </summary>
		public static readonly DependencyProperty IsValueResetSupportedProperty =
			IsValueResetSupportedPropertyKey.DependencyProperty;

		internal static readonly DependencyPropertyKey ListValueDescriptionPropertyKey = DependencyPropertyUtilities.RegisterReadOnly("ListValueDescription",
			typeof(string), typeof(PropertyGridPropertyItem), null, null);

		/// <summary>
		/// Identifies the 'ListValueDescription' dependency property.
		/// </summary>
		public static readonly DependencyProperty ListValueDescriptionProperty =
			ListValueDescriptionPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey PropertyNamePropertyKey = DependencyPropertyUtilities.RegisterReadOnly("PropertyName", typeof(string), typeof(PropertyGridPropertyItem), string.Empty, null);
		/// <summary>
		/// Identifies the 'PropertyName' dependency property.
		/// </summary>
		public static readonly DependencyProperty PropertyNameProperty = PropertyNamePropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="Value"/> dependency property
		/// </summary>
		/// <see cref="Value"/>
		/// <seealso cref="Value"/>
		public static readonly DependencyProperty ValueProperty = DependencyPropertyUtilities.Register("Value",
			typeof(object), typeof(PropertyGridPropertyItem),
			DependencyPropertyUtilities.CreateMetadata(null, OnValuePropertyChanged));

		#endregion // Dependency Properties

		#region Constructors
		internal PropertyGridPropertyItem()
		{
			this.ListEntryIndex = -1;
		}

		/// <summary>
		/// Initializes an instance of <see cref="PropertyGridPropertyItem"/>
		/// </summary>
		/// <param name="sourceObject"></param>
		/// <param name="propertyName"></param>
		/// <param name="categoryName"></param>
		/// <param name="propertyType"></param>
		/// <param name="isReadOnly"></param>
		/// <param name="isTypeConverterCustomProperty"></param>
		public PropertyGridPropertyItem(object sourceObject, string propertyName, string categoryName, Type propertyType, bool isReadOnly, bool isTypeConverterCustomProperty)
			: this()
		{
			this.SourceObject = sourceObject;
			this.PropertyName = propertyName;
			this.CategoryName = categoryName;
			this.PropertyType = propertyType;
			this.IsReadOnly = isReadOnly;
			this.DisplayName = propertyName;
			this.IsTypeConverterCustomProperty = isTypeConverterCustomProperty;
		}
		#endregion // Constructors

		#region Base class overrides

		internal override bool IsCompatibleWith(FrameworkElement element)
		{
			return element is Primitives.PropertyGridPropertyItemView;
		}

		/// <summary>
		/// Releases any resources used by the object. 
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			this.DisconnectEditor();

			if (this.IsMergeParent)
			{
				foreach (PropertyGridPropertyItem propItem in this.MergedChildren)
				{
					propItem.Dispose();
				}
				this.MergedChildren.Clear();
				this._mergedChildren = null;
			}

			_propertyDescriptor = null;
			_typeConverter = null;
		}

		internal override ItemType ItemType
		{
			get { return Infragistics.Controls.Editors.ItemType.Property; }
		}

		private int ListEntryIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Called after the value of the <see cref="PropertyGridPropertyItem.IsExpanded"/> property changes.
		/// </summary>
		/// <param name="newValue"></param>
		protected override void OnIsExpandedChanged(bool newValue)
		{
			XamPropertyGrid propertyGrid = this.PropertyGrid;

			// Expansion builds child rows only when the kind has been resolved. Any other path,
			// including expanding an unresolved item, removes existing children first. This keeps
			// FlatItemList and ChildrenInternal in step.
			if (newValue == true && _propertyKind.HasValue)
			{
				switch (_propertyKind.GetValueOrDefault())
				{
					case PropertyKindEnum.DirectlyEditable:
						{
							break;
						}
					case PropertyKindEnum.List:
						{
							if (this.IsListTypeProperty == false)
								break;

							object listPropertyValue = this.GetPropertyValue();
							if (null == listPropertyValue)
								break;

							IEnumerable list = listPropertyValue as IEnumerable;
							if (null == list)
								break;

							int listIndex = 0;
							List<PropertyGridPropertyItem> listEntryItems = new List<PropertyGridPropertyItem>();
							foreach (object listEntry in list)
							{
								// A null entry uses the list's declared entry type when one is
								// known, and falls back to object otherwise.
								Type listEntryType = typeof(object);
								if (null != listEntry)
								{
									listEntryType = listEntry.GetType();
								}
								else if (null != _listEntryType)
								{
									listEntryType = _listEntryType;
								}

								// Each entry item uses the list itself as its source object and
								// gets a ListPropertyDescriptor registered in the shared
								// _customListTypeDescriptor.
								var listEntryItem = this.CreatePropertyItemForListEntry(listPropertyValue, listEntry, listIndex, listEntryType, false, this, _customListTypeDescriptor);
								listEntryItems.Add(listEntryItem);
								listIndex++;
							}

							// An empty list inserts nothing, so FlatItemList is never handed an
							// empty range.
							if (listEntryItems.Count > 0)
							{
								propertyGrid.FlatItemList.InsertItemsAfterItem(this, listEntryItems, this.NestingLevel + 1);
								this.ChildrenInternal.AddRange(listEntryItems);
							}
							break;
						}
					case PropertyKindEnum.ExpandableObject:
						{
							object obj = this.GetPropertyValue();
							if (null == obj)
								break;

							List<PropertyGridPropertyItem> propItems = propertyGrid.PropertyGeneratorResolved.GenerateProperties(obj, propertyGrid.GetCurrentGenerationOptions(false), this);
							if (null == propItems)
								break;

							foreach (PropertyGridPropertyItem propItem in propItems)
							{
								// ParentItem is set before sorting and insertion so the children
								// carry their parent link when they enter the flat list.
								propItem.ParentItem = this;
							}

							// Sorting happens before insertion because FlatItemList shows items in
							// the order they are inserted.
							propItems.Sort(new Infragistics.Controls.Editors.FlatItemList.PropertyGridItemComparer());
							propertyGrid.FlatItemList.InsertItemsAfterItem(this, propItems, this.NestingLevel + 1);
							this.ChildrenInternal.AddRange(propItems);

							break;
						}
				}
			}
			else
			{
				if (newValue == false)
					this.PropertyGrid.OnItemCollapsed(this);

				// The count covers all nested descendants, so RemoveItemsAfterItem removes exactly
				// the rows that expansion inserted at every depth.
				int c = this.DisconnectEditorsAndClearChildrenList();
				propertyGrid.FlatItemList.RemoveItemsAfterItem(this, c);
			}

			base.OnIsExpandedChanged(newValue);
		}
		#endregion  // Base class overrides

		#region Properties

		/// <summary>
		/// Returns or sets a value that indicates whether the user can add entries to the underlying list object.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// <b>XamPropertyGrid</b> is able to provide user-interface for editing properties that are of type <b>IList</b>. These comprise
		/// of a drop-down arrow-button that displays the individual list entries, and two buttons to add and remove entries. The
		/// values of the <b>IsReadOnly</b> and <b>CanRemoveEntriesFromList</b> control whether or not the add and remove entry buttons
		/// are displayed, respectively.
		/// </para>
		/// <para class="body">
		/// <b>CanAddEntryToList</b> is a read-only property that controls whether the entry add button is displayed by querying the type
		/// of the list to determine if the list can be created using a parameter-less constructor.
		/// </para>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.CanRemoveEntriesFromList"/>
		/// <seealso cref="PropertyGridPropertyItem.CanAddEntryToListProperty"/>
		/// <seealso cref="PropertyGridPropertyItem.CanRemoveEntriesFromListProperty"/>
		public bool CanAddEntryToList
		{
			get
			{
				return (bool)GetValue(PropertyGridPropertyItem.CanAddEntryToListProperty);
			}
			internal set
			{
				SetValue(PropertyGridPropertyItem.CanAddEntryToListPropertyKey, value);
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates whether the UI for creating an ExpandableObject instance is visible on the item view.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If this property is set to <b>True</b>, the user interface for directly creating an instance of the type that matches the property is visible on the item view.
		/// For example, if this property was of type Thickness, and this property is set to true, a button is displayed that would allow a user to create an instance
		/// of Thickness. If a user clicked this button, an instance of Thickness would be created and the sub-properties would be displayed in the PropertyGrid.
		/// </para>
		/// <para class="body">
		/// If this property is not set to <b>True</b>, then the UI for instantiation in the item view does not appear. If the object instance for this ExpandableObject
		/// is subsequently created, using this property to create it won't be neccessary.
		/// </para>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.CanCreateExpandableObjectInstanceProperty"/>
		/// <seealso cref="PropertyGridPropertyItem.CreateExpandableObjectInstance"/>
		public bool CanCreateExpandableObjectInstance
		{
			get
			{
				return (bool)GetValue(PropertyGridPropertyItem.CanCreateExpandableObjectInstanceProperty);
			}
			internal set
			{
				SetValue(PropertyGridPropertyItem.CanCreateExpandableObjectInstancePropertyKey, value);
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates whether the user can remove entries from the underlying list object.<b>Note: </b>Most lists 
		/// in the XamPropertyGrid are read-only, so user-entered removals to a list must be explicitly enabled by settings this value to True 
		/// in the PropertyGeneratingEvent.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// <b>XamPropertyGrid</b> is able to provide user-interface for editing properties that are of type <b>IList</b>. These comprise
		/// of a drop-down arrow-button that displays the individual list entries, and two buttons to add and remove entries. The
		/// values of the <b>IsReadOnly</b> and <b>CanAddEntryToList</b> control whether or not the add and remove entry buttons
		/// are displayed, respectively.
		/// </para>
		/// <para class="body">
		/// <b>CanRemoveEntriesFromList</b> is a read-only property that controls whether the entry remove button is displayed by 
		/// querying the type of the list to determine if the entries can be removed. This value is always <b>False</b> by default, 
		/// and the developer must explicitly enable it by handling the <b>PropertyGeneratingEvent</b> and setting the value of <b>CanRemoveEntriesFromList</b>.
		/// </para>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.CanAddEntryToList"/>
		/// <seealso cref="PropertyGridPropertyItem.CanAddEntryToListProperty"/>
		/// <seealso cref="PropertyGridPropertyItem.CanRemoveEntriesFromListProperty"/>
		public bool CanRemoveEntriesFromList
		{
			get
			{
				return (bool)GetValue(PropertyGridPropertyItem.CanRemoveEntriesFromListProperty);
			}
			internal set
			{
				SetValue(PropertyGridPropertyItem.CanRemoveEntriesFromListPropertyKey, value);
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates whether value reset for a property is supported.
		/// </summary>
		/// <remarks>
		/// <para>If the value is true, the user can reset the property value by clicking on the 'Reset property value' button in the editor of the property.</para>
		/// <seealso cref="PropertyGridPropertyItem.CanResetValueProperty"/>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.IsValueResetSupportedProperty"/>
		public bool CanResetValue
		{
			get
			{
				return (bool)GetValue(PropertyGridPropertyItem.CanResetValueProperty);
			}
			internal set
			{
				SetValue(PropertyGridPropertyItem.CanResetValuePropertyKey, value);
			}
		}

		/// <summary>
		/// Gets the name of the category that the item belongs to.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This value is set when the <b>PropertyGridPropertyItem</b> is created by <see cref="PropertyGeneratorBase"/>.
		/// It is based on the value of the <see cref="System.ComponentModel.CategoryAttribute"/> that may be
		/// applied to a property.
		/// </para>
		/// </remarks>
		public string CategoryName
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns or sets a description of the underlying ExpandableObject value
		/// </summary>
		public string ExpandableObjectValueDescription
		{
			get
			{
				return (string)this.GetValue(ExpandableObjectValueDescriptionPropertyKey.DependencyProperty);
			}
			internal set
			{
				this.SetValue(ExpandableObjectValueDescriptionPropertyKey, value);
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates whether the property can have its value set to another property.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The value of this property is associated with the MergableProperty attribute. When the underlying PropertyDescriptor
		/// has the OnlyMergeAttribute applied, this value is set to 'true'. If a developer wants to enable or disable the ability
		/// to merge values for a specified property they can subscribe to the <see cref="XamPropertyGrid.PropertyGeneratingEvent"/>
		/// and modify the IsMergable property of the corresponding <see cref="PropertyGridPropertyItem"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="MergableProperty"/>
		public bool IsMergable
		{
			get
			{
				return this._isMergable;
			}
			set
			{
				this._isMergable = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the item is read-only.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// <b>IsReadOnly</b> determines whether an editor will be visible for the item. The editor that is displayed
		/// may differ whether or not the property is read-only, but either a read-only or writable editor will be
		/// visible. When <b>IsReadOnly</b> is true, the property value can only be viewed, whereas when <b>IsReadOnly</b>
		/// is false, the value can only be updated.
		/// </para>
		/// </remarks>
		public bool IsReadOnly
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns or sets a value indicating if this PropertyGridPropertyItem can be removed from a list.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note: </b>This property is only valid for properties that represent a read/write collection, are of type IList, and are not fixed-size.
		/// <br />True if this item is an entry in a list; false if this item is a regular property</para>
		/// </remarks>
		/// <see cref="PropertyGridPropertyItem.IsRemoveableFromListProperty"/>
		public bool IsRemoveableFromList
		{
			get
			{
				return (bool)this.GetValue(PropertyGridPropertyItem.IsRemoveableFromListPropertyKey.DependencyProperty);
			}
			internal set
			{
				this.SetValue(PropertyGridPropertyItem.IsRemoveableFromListPropertyKey, value);
			}
		}

		/// <summary>
		/// Returns or sets a value indicating if the value can be reset to a default value
		/// </summary>
		/// <remarks>
		/// <para class="body">When true, the item displays a button which allows the user to reset the value of the property to the default value.</para>
		/// <para class="note"><b>Note: </b>The value is valid only for properties that are set with <see cref="System.ComponentModel.DefaultValueAttribute"/>
		/// or ComponentModel.PropertyDescriptionCollection.ResetProperty method on property grid item.</para>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.IsValueResetSupportedProperty"/>
		public bool IsValueResetSupported
		{
			get
			{
				return (bool)this.GetValue(PropertyGridPropertyItem.IsValueResetSupportedPropertyKey.DependencyProperty);
			}
			internal set
			{
				this.SetValue(PropertyGridPropertyItem.IsValueResetSupportedPropertyKey, value);
			}
		}

		/// <summary>
		/// Returns or sets a description of the underlying list property
		/// </summary>
		public string ListValueDescription
		{
			get
			{
				return (string)this.GetValue(PropertyGridPropertyItem.ListValueDescriptionPropertyKey.DependencyProperty);
			}
			internal set
			{
				this.SetValue(PropertyGridPropertyItem.ListValueDescriptionPropertyKey, value);
			}
		}

		/// <summary>
		/// Gets the name of the represented property.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This value is set when the PropertyGridPropertyItem is created by PropertyGeneratorBase.
		/// </para>
		/// </remarks>
		public string PropertyName
		{
			get
			{
				return (string)GetValue(PropertyGridPropertyItem.PropertyNameProperty);
			}
			private set
			{
				SetValue(PropertyGridPropertyItem.PropertyNamePropertyKey, value);
			}
		}

		/// <summary>
		/// Gets the type of the underlying property.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The property type is based on the return type of the underlying property. If the property type is an interface
		/// type, then the actual value returned by the property may not be the declared property type.
		/// </para>
		/// </remarks>
		public Type PropertyType
		{
			get;
			private set;
		}

		/// <summary>
		/// Pushes user edits from Value back to the source. SetValueInternal sets
		/// _ignoreValuePropertyChange so that a value coming from the source is not written
		/// straight back. Nothing is pushed while the item has no binding adapter.
		/// </summary>
		private static void OnValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PropertyGridPropertyItem propItem = o as PropertyGridPropertyItem;

			if (!propItem._ignoreValuePropertyChange && !propItem.IsReadOnly)
			{
				propItem._bindingAdapter?.PushValueToSource(e.NewValue);
			}
		}

		/// <summary>
		/// Returns or sets the value of the item.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This dependency property is used to interface with the underlying value of the property. When used with data binding, this
		/// property is the target value of the binding and is synchronized with the source value, which is the underlying property
		/// value.
		/// </para>
		/// </remarks>
		public object Value
		{
			get
			{
				return this.GetValue(PropertyGridPropertyItem.ValueProperty);
			}
			set
			{
				this.SetValue(PropertyGridPropertyItem.ValueProperty, value);
			}
		}

		#endregion  // Properties

		#region Internal Properties
		/// <summary>
		/// Returns a value that indicates whether the item has standard values.
		/// </summary>
		internal bool AreStandardValuesSupported
		{
			get
			{
				if (_areStandardValuesSupported == null)
				{
					if (this.Converter == null)
					{
						_areStandardValuesSupported = false;
					}
					else
					{
						_areStandardValuesSupported = _typeConverter.GetStandardValuesSupported();
					}
				}

				return _areStandardValuesSupported.Value;
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates whether the editor can edit the object as a string.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// <b>XamPropertyGrid</b> supplies intelligent editors for standard property types such as strings, numbers, booleans, etc.
		/// However, on certain occasions, the developer would like to view the string representation of particular object value.
		/// In this case, the default <b>TypeConverter</b> for an object provides a string representation of its contents.
		/// (Note: This may also provide values for the sub-properties of the object instance, but this is discussed separately.)
		/// For example, the default <b>TypeConverter</b> for a window will provide a string representation of the dimensions of
		/// the window.
		/// <html><img src="..\..\images\PropertyGrid_StringEdit_f5.png" alt="Editable Properties of the XamPropertyGrid control" /></html>
		/// </para>
		/// <para class="body">
		/// In certain cases, the Framework Editors will replace their default behaviors with custom editors, as a trigger on the browsable attribute
		/// determines if the built-in editor is overridden. 
		/// </para>
		/// </remarks>
		internal bool CanEditObjectTypeAsString { get; private set; }

		/// <summary>
		///	Returns the <see cref="System.ComponentModel.TypeConverter"/> for the item, if any.
		/// </summary>
		/// <seealso cref="PropertyGridPropertyItem.PropertyType"/>
		/// <seealso cref="PropertyGridPropertyItem.IsTypeConverterCustomProperty"/>
		internal TypeConverter Converter
		{
			get
			{
				if (_typeConverter == null)
					_typeConverter = this.PropertyDescriptor.Converter;

				return _typeConverter;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating whether the underlying PropertyDescriptor has the typeconverter attribute applied.
		/// </summary>
		/// <seealso cref="PropertyGridPropertyItem.Converter"/>
		internal bool IsTypeConverterCustomProperty { get; private set; }

		internal bool IsAttachedProperty
		{
			get
			{
				if (!this._isAttachedProperty.HasValue)
				{
					this._isAttachedProperty = PropertyGridUtilities.GetIsAttachedPropertyName(this.PropertyName);
				}
				return this._isAttachedProperty.Value;
			}
		}

		internal bool IsDirectlyEditable
		{
			get
			{
				if (this.PropertyKind.HasValue)
				{
					return this.PropertyKind.Value == PropertyKindEnum.DirectlyEditable;
				}

				return false;
			}
		}

		/// <summary>
		/// Queries the state of the editor and determines whether the editor is currently in edit mode.
		/// </summary>
		internal bool IsInEditMode
		{
			get
			{
				if (this.IsDirectlyEditable)
				{
					FrameworkElement editorElement = this.EditorElement;
					if (null != editorElement)
					{
						return editorElement.IsKeyboardFocused || editorElement.IsKeyboardFocusWithin;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Returns a value that indicates whether this item represents an entry inside an IList-type property.
		/// </summary>
		internal bool IsListEntry
		{
			get { return this.ListEntryIndex > -1; }
		}

		/// <summary>
		/// Returns a value that indicates whether the underlying IList instance of this property can be modified.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This value only applies to properties of <see cref="PropertyKindEnum.List"/>.
		/// </para>
		/// <para class="note"><b>Note: </b>Adding/removing list entries should be supported if this value is true and the IList is not read-only.
		/// For more information, see <see cref="PropertyGridPropertyItem.IsReadOnly"/>, and <see cref="PropertyGridPropertyItem.CanResetValue"/>.</para>
		/// </remarks>
		internal bool IsListModifiable { get; private set; }

		internal bool IsListTypeProperty
		{
			get
			{
				return _listType != null;
			}
		}

		internal bool IsMergeParent
		{
			get { return this._mergedChildren != null && this._mergedChildren.Count > 0; }
		}

		/// <summary>
		/// Returns a value that indicates whether a user-defined custom editor is being used.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The XamPropertyGrid allows developers to define their own custom editors for a property or type of property.
		/// The property is set on the basis of whether or not a custom editor is active for the property.
		/// </para>
		/// </remarks>
		internal bool IsUsingCustomEditor { get; private set; }

		/// <summary>
		/// Returns a collection of other PropertyGridPropertyItems which are to be merged with this one.
		/// <remarks>
		/// <para class="note"><b>Note: </b>This will always be empty in a PropertyGridPropertyItem view.</para>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.IsMergeParent"/>.
		/// </summary>
		internal List<PropertyGridPropertyItem> MergedChildren
		{
			get
			{
				if (this._mergedChildren == null)
					this._mergedChildren = new List<PropertyGridPropertyItem>(5);
				return this._mergedChildren;
			}
		}

		internal PropertyDescriptor PropertyDescriptor
		{
			get
			{
				if (this._propertyDescriptor == null)
				{
					this._propertyDescriptor = this.PropertyGrid.GetPropertyDescriptor(this.SourceObject, this.PropertyName);
				}
				return this._propertyDescriptor;
			}
			set
			{
				this._propertyDescriptor = value;
			}
		}

		internal System.Nullable<PropertyKindEnum> PropertyKind { get { return _propertyKind; } }

		/// <summary>
		/// Returns or sets the object whose property this item is representing.
		/// </summary>
		internal object SourceObject
		{
			// A merge parent without its own source uses its first merged child's source.
			get
			{
				if (this._sourceObject == null && this.IsMergeParent)
				{
					return this.MergedChildren[0].SourceObject;
				}

				return this._sourceObject;
			}
			private set { this._sourceObject = value; }
		}

		/// <summary>
		/// Returns a list of standard values.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If IsStandardValuesSupported is false, this property may return null.
		/// </para>
		/// </remarks>
		/// <seealso cref="PropertyGridPropertyItem.AreStandardValuesSupported"/>
		internal List<object> StandardValues
		{
			get
			{
				if (this._standardValues == null && this.AreStandardValuesSupported)
				{
					this._standardValues = new List<object>(this._typeConverter.GetStandardValues().Cast<object>());
				}
				return this._standardValues;
			}
		}

		/// <summary>
		/// Returns the editor for the item.
		/// </summary>
		internal PropertyGridTypeEditorBase TypeEditor
		{
			get
			{
				return _typeEditor;
			}
		}

		private FrameworkElement EditorElement
		{
			get
			{
				if (null != _typeEditor)
				{
					return _typeEditor.EditorElement;
				}
				return null;
			}
		}
		#endregion // Internal Properties

		#region Methods

		#region Protected

		/// <summary>
		/// DefaultValueAttribute mode compares using Equals, with null matching only null.
		/// PropertyDescriptor mode prefers a public ShouldSerialize&lt;Prop&gt; method that returns
		/// bool, and otherwise asks the descriptor.
		/// </summary>
		protected virtual bool GetCanResetValue()
		{
			if (this._valueResetMode == ValueResetMode.DefaultValueAttribute && this._defaultValueAttribute != null)
			{
				object defaultValue = this._defaultValueAttribute.Value;
				if (null == defaultValue)
				{
					return null == this.GetPropertyValue() ? false : true;
				}

				return (false == this._defaultValueAttribute.Value.Equals(this.GetPropertyValue()));
			}
			if (this._valueResetMode == ValueResetMode.PropertyDescriptor)
			{
				if (this._sourceObjectHasShouldSerializeMethod)
				{
					object result = this.SourceObject.GetType().InvokeMember("ShouldSerialize" + this.PropertyName, BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, this.SourceObject, null);
					if (result != null && result.GetType() == typeof(bool))
					{
						return (bool)result;
					}
				}
				return this.PropertyDescriptor.CanResetValue(this.SourceObject);
			}
			return false;
		}

		/// <summary>
		/// Sets _valueResetMode as a side effect. A Reset&lt;Prop&gt; method takes precedence over
		/// DefaultValueAttribute. Read-only items and items without a source never support reset.
		/// </summary>
		protected virtual bool GetIsValueResetSupported()
		{
			if (this.IsReadOnly || this.PropertyDescriptor == null || this.SourceObject == null)
			{
				this._valueResetMode = ValueResetMode.None;
				return false;
			}

			if (GetDoesObjectHaveResetMethodForProp(this.SourceObject, this.PropertyName))
			{
				this._valueResetMode = ValueResetMode.PropertyDescriptor;
				this._sourceObjectHasShouldSerializeMethod = GetDoesObjectHaveShouldSerializeMethodForProp(this.SourceObject, this.PropertyName);
				return true;
			}
			PropertyDescriptor pd = this.PropertyDescriptor;
			this._defaultValueAttribute = pd.Attributes.OfType<DefaultValueAttribute>().FirstOrDefault();
			if (this._defaultValueAttribute != null)
			{
				this._valueResetMode = ValueResetMode.DefaultValueAttribute;
				return true;
			}
			this._valueResetMode = ValueResetMode.None;
			return false;
		}
		#endregion // Protected

		#region Internal

		/// <summary>
		/// Resets the property value to the default value if the property is set with <see cref="System.ComponentModel.DefaultValueAttribute"/>
		/// or it calls ComponentModel.PropertyDescriptorCollection.ResetValue method on its property grid item.
		/// </summary>
		internal protected virtual void ResetValue()
		{
			if (!this.IsValueResetSupported)
				return;

			this.UpdateCanResetValue();

			if (!this.CanResetValue)
				return;

			// Check the property class here for good measure before attempting to reset the value.
			if (this.PropertyDescriptor == null || this.SourceObject == null)
				return;

			this.ResetPropertyValueSafe();

			this.UpdateCanResetValue();

			// if by resetting the value this property implements ExpandableObject then we need to collapse it because
			// it would need to rebind to a whole new set of sub-properties. Reexpanding them should be the user's choice not forced program behavior
			if (this.PropertyKind.Value == PropertyKindEnum.ExpandableObject)
			{
				this.IsExpanded = false;

				this.UpdateIsExpandableResolved();

				this.UpdateCanCreateExpandableObjectInstance(this.IsExpandable);
			}
		}

		#endregion // Internal


		#region Public

		/// <summary>
		/// Invokes the underlying list property's add method
		/// </summary>
		internal bool AddListEntry()
		{
			// Adding requires a known entry type, which GetPropertyListType sets only for
			// modifiable lists whose entries can be constructed.
			if (this.IsListTypeProperty == false || this.CanAddEntryToList == false || null == this._listEntryType)
			{
				return false;
			}

			object listPropertyValue = this.GetPropertyValue();
			if (null == listPropertyValue)
			{
				// A null list value is replaced by a new instance of the declared type. A type
				// that is not an IList, or a failed set, aborts the add. Activator exceptions are
				// not caught at this point.
				IList newList = Activator.CreateInstance(this.PropertyType) as IList;
				if (null != newList)
				{
					try
					{
						this.PropertyDescriptor.SetValue(this.SourceObject, newList);
					}
					catch (Exception)
					{
						return false;
					}
					listPropertyValue = newList;
				}
				else
				{
					return false;
				}
			}

			object newListEntry = null;
			var entryType = this._listEntryType;

			try
			{
				if (entryType == typeof(string))
				{
					// A string entry starts as an empty string because string has no parameterless
					// constructor.
					newListEntry = "";
				}
				else
				{
					newListEntry = Activator.CreateInstance(entryType);
				}

				((IList)listPropertyValue).Add(newListEntry);
			}
			catch (Exception ex)
			{
				MessageBox.Show(
					PropertyGridUtilities.GetString("LE_ErrorCreatingListEntryMessage", new object[] { ex.Message }),
					PropertyGridUtilities.GetString("LE_ErrorCreatingListEntryTitle"),
					MessageBoxButton.OK, MessageBoxImage.Stop);

				return false;
			}

			// Do we need to update the display?
			if (this.IsExpanded)
			{
				// The new entry's index is Count − 1, which assumes Add appends to the end. It is
				// inserted after the last existing child row. This keeps an expanded list in sync
				// without rebuilding it.
				var newItem = this.CreatePropertyItemForListEntry(listPropertyValue, newListEntry,
					((IList)listPropertyValue).Count - 1, this._listEntryType, false, this, this._customListTypeDescriptor);

				var list = this.ChildrenInternal;

				// Inserting after the last child assumes that child has no expanded descendants.
				// Otherwise the new row would land before those descendants.
				var adjacentItem = list.Count > 0 ? list[list.Count - 1] : this;

				var propItems = new[] { newItem };

				this.PropertyGrid.FlatItemList.InsertItemsAfterItem(adjacentItem, propItems, this.NestingLevel + 1);

				this.ChildrenInternal.AddRange(propItems);
			}
			else
			{
				// A collapsed list is expanded instead, which builds every entry row, including
				// the new one.
				this.IsExpanded = true;
			}

			this.OnListContentsChanged();

			return true;
		}

		/// <summary>
		/// Returns the existing editor when both the editor and the adapter are present. An editor
		/// without an adapter, as used for non-directly-editable kinds, is rebuilt on every call.
		/// </summary>
		internal FrameworkElement ConnectEditor()
		{
			FrameworkElement result = null;


			if (null != _typeEditor && null != _bindingAdapter)
			{
				// If the editor is already connected, return it.
				return _typeEditor.EditorElement;
			}

			this.IsUsingCustomEditor = false;
			this.ResolvePropertyKind();
			// User editor definitions take priority over built-in editors.
			result = this.GetEditorElementFromEditorDefinitions();
			if (null != result)
			{
				this._typeEditor = new Infragistics.Controls.Editors.Primitives.PropertyGridCustomEditor(result);
				this.IsUsingCustomEditor = true;
			}

			if (this._typeEditor == null)
				this._typeEditor = this.CreateDefaultTypeEditor();

			if (this._typeEditor != null)
			{
				this._typeEditor.Initialize(this);

				// Only directly editable kinds get a binding adapter. Lists and expandable objects
				// edit through child rows instead.
				if (this.IsDirectlyEditable)
				{
					this._bindingAdapter = new PropertyGridEditorBindingAdapter(this._typeEditor);
					this._bindingAdapter.Connect();
				}

				result = this._typeEditor.EditorElement;

				// Restores state saved by DisconnectEditor, so a row recycled by virtualization
				// keeps its editor state.
				this._typeEditor.RestoreEditorState(_editorElementState);
			}

			return result;
		}

		/// <summary>
		/// Invokes the underlying property's type constructor, if the property implements an ExpandableObject.
		/// </summary>
		internal bool CreateExpandableObjectInstance()
		{
			if (this.CanCreateExpandableObjectInstance == false)
			{
				return false;
			}

			// PropertyKind.Value throws when the kind has not been resolved.
			if (this.PropertyKind.Value != PropertyKindEnum.ExpandableObject)
			{
				return false;
			}

			try
			{
				object newInstance = Activator.CreateInstance(this.PropertyType);
				if (newInstance != null)
				{
					// The steps run in order: creation flag, reset flags, expandability, then
					// expansion. IsExpanded needs IsExpandableResolved to already be true for the
					// new value.
					this.PropertyDescriptor.SetValue(this.SourceObject, newInstance);

					this.UpdateCanCreateExpandableObjectInstance(this.IsExpandable);

					this.UpdateIsValueResetSupported();

					this.UpdateCanResetValue();

					this.UpdateIsExpandableResolved();

					this.IsExpanded = true;

					this.UpdateExpandableObjectValueDescription(this.IsExpandableResolved, newInstance);
					return true;
				}
				else
				{
					MessageBox.Show(
						PropertyGridUtilities.GetString("LE_UnableToCreateObjectInstanceMessage"),
						PropertyGridUtilities.GetString("LE_ErrorCreatingObjectInstanceTitle"),
						MessageBoxButton.OK, MessageBoxImage.Warning);

					return false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(
					PropertyGridUtilities.GetString("LE_ErrorCreatingObjectInstanceMessage", new object[] { ex.Message }),
					PropertyGridUtilities.GetString("LE_ErrorCreatingObjectInstanceTitle"),
					MessageBoxButton.OK, MessageBoxImage.Stop);

				return false;
			}
		}

		/// <summary>
		/// The adapter is disconnected before the editor is disposed, so no value is pushed into a
		/// disposed editor. _editorElementState is kept for the next ConnectEditor call.
		/// </summary>
		internal void DisconnectEditor()
		{
			if (null != _bindingAdapter)
			{
				_bindingAdapter.Disconnect();
				_bindingAdapter = null;
			}
			if (null != _typeEditor)
			{
				// Save the editor state in case the editor is just getting displaced due to a view virtualization.
				// If this was all that was going on, the RestoreEditorState method will be called by the ConnectEditor
				// method in the case of view virtualization.
				_editorElementState = _typeEditor.GetEditorState();

				_typeEditor.Dispose();
				_typeEditor = null;
			}
		}

		/// <summary>
		/// Sets focus to the editor control used for the item, if one exists.
		/// </summary>
		internal void EnterEditMode()
		{
			if (this.IsDirectlyEditable)
			{
				FrameworkElement editorElement = this.EditorElement;
				if (null != editorElement)
				{
					editorElement.Focus();
				}
			}
		}

		/// <summary>
		/// Exits edit mode.
		/// </summary>
		internal void ExitEditMode()
		{
			// Move focus to the outer property grid, so any specific operation that the editor
			// might perform while losing focus can be performed.
			if (this.IsInEditMode)
			{
				this.PropertyGrid.Focus();
			}
		}

		#endregion // Public

		#endregion  // Methods

		#region Static Methods

		#region Public

		/// <summary>
		/// Creates an instance of <see cref="PropertyGridPropertyItem"/> that represents the specified property description.
		/// </summary>
		/// <param name="propertyDescriptor">A <see cref="System.ComponentModel.PropertyDescriptor"/> that contains the property description</param>
		/// <param name="sourceObject">The object which holds the property</param>
		/// <param name="isTypeConverterCustomProperty">
		/// If <c>true</c>, the <see cref="PropertyGridPropertyItem.Converter"/> property will return the custom converter.
		/// If <c>false</c>, the <see cref="PropertyDescriptor.Converter"/> property may return the custom converter, based on its <see cref="System.ComponentModel.RefreshPropertiesAttribute"/> setting.
		/// </param>
		/// <remarks>
		/// <para class="body">
		/// <html><img src="..\..\images\PropertyGridPropertyItems_fig1.jpg" alt="Figure 1. - PropertyGridPropertyItem" /></html>
		/// There are four standard types of PropertyGridPropertyItems: simple, expandable, list, and multi-edit.
		/// A standard simple item, shown in <b>Figure 1</b>, displays a property label on the left and an editor
		/// that provides for editing the property value on the right.
		/// <html><img src="..\..\images\PropertyGridPropertyItems_fig2.jpg" alt="Figure 2. - PropertyGridPropertyItem" /></html>
		/// An expandable item, shown in <b>Figure 2</b>, adds a down arrow button at the left that you
		/// can use to view sub-properties of the represented property. The value of the <see cref="PropertyGridPropertyItem.IsExpanded"/>
		/// function determines whether the sub-properties are visible, and this value can either be set in code or toggled interactively.
		/// <html><img src="..\..\images\PropertyGridPropertyItems_fig3.jpg" alt="Figure 3. - PropertyGridPropertyItem" /></html>
		/// A list item, shown in <b>Figure 3</b>, displays a down arrow button at the right that be used to view individual
		/// entries in the represented list. The expansion indicator displays a dialog box with the list entries. For more information on displaying list entries, please see the <see cref="XamPropertyGrid.ListTypeEditDisplayModeProperty"/> property topic.
		/// <html><img src="..\..\images\PropertyGridPropertyItems_fig4.jpg" alt="Figure 4. - PropertyGridPropertyItem" /></html>
		/// A multi-edit item, shown in <b>Figure 4</b>, is the same as a standard item when one object is selected in the
		/// XamPropertyGrid. When multiple objects are selected, the multi-edit item enables you to edit the values of the
		/// same property in all the selected objects. When editing a group of property items, the editor linked to the first
		/// item is used as the master editor, and this is represented by a trigger on the <see cref="PropertyGridPropertyItem"/>.
		/// </para>
		/// <para class="note"><b>Note: </b>A PropertyGridMemberItem is considered to be a complex object if its value is not null, is not a primitive type,
		/// is not a string, and contains properties other than the Item property (which is a string indexer into the object value).</para>
		/// </remarks>
		/// <see cref="PropertyGridPropertyItem.Converter"/>
		/// <see cref="PropertyGridPropertyItem.IsTypeConverterCustomProperty"/>
		internal static PropertyGridPropertyItem FromPropertyDescriptor(PropertyDescriptor propertyDescriptor, object sourceObject, bool isTypeConverterCustomProperty)
		{
			var item = new PropertyGridPropertyItem(sourceObject,
				propertyDescriptor.Name, propertyDescriptor.Category, propertyDescriptor.PropertyType,
				propertyDescriptor.IsReadOnly, isTypeConverterCustomProperty);

			item.Description = propertyDescriptor.Description;
			item.PropertyDescriptor = propertyDescriptor;

			// Prefer the DisplayName provided, if any.
			string displayName = propertyDescriptor.DisplayName;
			if (string.IsNullOrEmpty(displayName))
			{
				displayName = item.PropertyName;
			}
			item.DisplayName = displayName;

			item.IsMergable = propertyDescriptor.IsMergableAttributeValue();

			return item;
		}

		/// <summary>
		/// Creates an item that represents the specified property info.
		/// </summary>
		/// <param name="propertyInfo">A <see cref="System.Reflection.PropertyInfo"/> that contains the property information</param>
		/// <param name="sourceObject">The object which holds the property</param>
		/// <returns>An instance of the <see cref="PropertyGridPropertyItem"/> class that represents the specified property info.</returns>
		/// <remarks>
		/// <para class="body">
		/// There are four standard types of PropertyGridPropertyItems: simple, expandable, list, and multi-edit. For more information on the display characteristics of each, please see the <see cref="PropertyGridPropertyItem.FromPropertyDescriptor"/> function topic.
		/// </para>
		/// </remarks>
		internal static PropertyGridPropertyItem FromPropertyInfo(PropertyInfo propertyInfo, object sourceObject)
		{
			var item = new PropertyGridPropertyItem(sourceObject,
				propertyInfo.Name, propertyInfo.CategoryNameAttributeValue(), propertyInfo.PropertyType,
				propertyInfo.IsReadOnly(), false);

			item.Description = propertyInfo.DescriptionAttributeValue();

			string displayName = propertyInfo.DisplayNameAttributeValue();
			if (string.IsNullOrEmpty(displayName))
			{
				displayName = item.PropertyName;
			}
			item.DisplayName = displayName;

			item.IsMergable = propertyInfo.IsMergableAttributeValue();

			return item;
		}

		#endregion // Public
		#endregion  // Static Methods

		#region Internal

		#region Instance Methods

		/// <summary>
		/// List entries read the value through the binding adapter when it is connected, because
		/// the entry's descriptor holds a snapshot that can go stale. Any exception thrown by the
		/// property getter is swallowed and reported as null.
		/// </summary>
		internal object GetPropertyValue()
		{
			object value = null;
			if (this.IsListEntry && this._bindingAdapter != null)
			{
				value = this._bindingAdapter.SourceObjectValue;
			}
			else
			{
				try
				{
					value = this.PropertyDescriptor.GetValue(this.SourceObject);
				}
				catch (Exception)
				{

				}
			}

			return value;
		}

		internal void InitializeFromMergedChildren()
		{
			if (!this.IsMergeParent)
				return;

			this.CategoryName = this.MergedChildren[0].CategoryName;
			this.DisplayName = this.MergedChildren[0].DisplayName;
			this.PropertyName = this.MergedChildren[0].PropertyName;
			this.PropertyType = this.MergedChildren[0].PropertyType;
			this.IsReadOnly = this.MergedChildren[0].IsReadOnly;
		}

		internal void OnPropertyValueChanged()
		{
			ListPropertyDescriptor listPropertyDescriptor = this.PropertyDescriptor as ListPropertyDescriptor;
			if (listPropertyDescriptor != null)
			{
				listPropertyDescriptor.UpdateValue(this.GetPropertyValue());
			}

			this.UpdateIsExpandableResolved();

			this.UpdateCanResetValue();

			this.UpdateExpandableObjectValueDescription(this.IsExpandableResolved, this.GetPropertyValue());
		}

		/// <summary>
		/// Renames entries by their position after adds and removes, so names always run
		/// [0]..[n−1].
		/// </summary>
		internal void OnListContentsChanged()
		{
			if (!this.IsListTypeProperty)
				return;

			this.UpdateListValueDescription(this._listType.Value);

			var listEntryItems = this.ChildrenInternal;
			for (int i = 0, entryCount = listEntryItems.Count; i < entryCount; i++)
			{
				var listEntryItem = listEntryItems[i];
				listEntryItem.PropertyName = GetPropertyNameFromListIndex(i);
				listEntryItem.DisplayName = listEntryItem.PropertyName;
			}
			this.UpdateIsExpandableResolved();
		}

		/// <summary>
		/// Pushes the value to associated Editor.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="commitValue">Determines whether the value being pushed to the item is the final property value which should be set on the source object</param>
		internal void PushValueToEditor(object value, bool commitValue = false)
		{
			if (this.IsReadOnly)
				return;

			if (this._bindingAdapter == null || this._typeEditor == null)
				return;

			this._bindingAdapter.PushValueToEditor(value, commitValue);
		}

		/// <summary>
		/// Invokes the source object list property's remove method. <b>Note: </b>Most lists in the XamPropertyGrid are read-only, 
		/// so user-entered removals to a list must be explicitly enabled by settings the CanRemoveEntriesFromList property of 
		/// this PropertyGridPropertyItem to True in the PropertyGeneratingEvent.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note: </b>This property is only valid for PropertyGridPropertyItems which represent list entries.
		/// </para></remarks>
		/// <seealso cref="PropertyGridPropertyItem.IsListEntry"/>
		internal bool RemoveFromList()
		{
			var parentItem = this.ParentItem as PropertyGridPropertyItem;

			if (parentItem == null || parentItem.IsListTypeProperty == false || parentItem.CanRemoveEntriesFromList == false ||
				this.IsListEntry == false)
			{
				return false;
			}

			var list = parentItem.GetPropertyValue() as IList;

			if (null == list) return false;

			object listEntry;
			try
			{
				listEntry = this.GetPropertyValue();
				if (null == listEntry)
					return false;

				// IList.Remove removes the first element equal to the value, so with duplicate
				// values it may remove a different entry from the one shown on this row.
				list.Remove(listEntry);
			}
			catch (Exception ex)
			{
				MessageBox.Show(
					PropertyGridUtilities.GetString("LE_ErrorRemovingListEntryMessage", new object[] { ex.Message }),
					PropertyGridUtilities.GetString("LE_ErrorRemovingListEntryTitle"),
					MessageBoxButton.OK, MessageBoxImage.Stop);

				return false;
			}

			if (parentItem.IsExpanded)
			{
				var flatItemList = this.PropertyGrid.FlatItemList;

				// This is a list entry, so we need to remove it and its related siblings.
				if (this.IsExpandable && this.IsExpanded)
				{
					int c = this.DisconnectEditorsAndClearChildrenList();
					flatItemList.RemoveItemsAfterItem(this, c);
				}

				// disconnect editor, but do not set _editorElementState to null.
				this.DisconnectEditor();

				// The entry is removed from the parent's children before the flat row is removed.
				// An emptied parent is collapsed first, and the row removal then follows from the
				// preceding sibling.
				parentItem.ChildrenInternal.Remove(this);

				if (parentItem.ChildrenInternal.Count < 1)
				{
					// parentItem has no children, so we need to update UI 
					parentItem.IsExpanded = false;
				}

				// We also need to remove the draw for the list entry, which is a PropertyGridPropertyItemView
				var siblingPropertyItemView = flatItemList.GetAdjacentItem(true, this, false) as PropertyGridPropertyItem;
				flatItemList.RemoveItemsAfterItem(siblingPropertyItemView, 1);
			}

			// Renumbers the remaining entries, so that [0], [2] become [0], [1], and updates the
			// count text.
			parentItem.OnListContentsChanged();

			if (this.IsSelected)
				parentItem.Select();

			return true;
		}

		/// <summary>
		/// Runs only once, because _propertyKind acts as the "resolved" marker. The kind is checked
		/// in a fixed order: List first, then ExpandableObject, and DirectlyEditable if neither
		/// applies. The list check runs first so that a collection type is never treated as an
		/// expandable object.
		/// </summary>
		internal void ResolvePropertyKind()
		{
			if (this._propertyKind.HasValue)
				return;

			// The kind is set before anything else, so PropertyKind.Value has a value during the
			// later Update calls, and a re-entrant call returns early.
			_propertyKind = PropertyKindEnum.DirectlyEditable;

			object propertyValue = this.GetPropertyValue();

			this._listType = this.GetPropertyListType(propertyValue);

			if (this._listType != null)
			{
				this._propertyKind = PropertyKindEnum.List;
			}
			else
			{
				bool isPropertyExpandableObject = this.GetIsPropertyExpandableObject(propertyValue);
				if (isPropertyExpandableObject)
				{
					_propertyKind = PropertyKindEnum.ExpandableObject;
				}
			}

			if (_propertyKind != PropertyKindEnum.DirectlyEditable)
			{
				// lists and expandable objects can be expanded
				this.IsExpandable = true;
			}

			// Reset support has to be computed before CanResetValue, because UpdateCanResetValue
			// reads IsValueResetSupported.
			this.UpdateIsValueResetSupported();

			this.UpdateCanResetValue();

			this.UpdateIsExpandableResolved();

			// If we set the property kind on ourself and we are a mergeParent, now check the mergechildren 
			if (this.MergedChildren.Count > 0)
			{
				foreach (PropertyGridPropertyItem item in this.MergedChildren)
					item.ResolvePropertyKind();
			}
		}

		/// <summary>
		/// Pushes the specified value to underlying property
		/// </summary>
		/// <param name="value">An <see cref="object"/> that contains the property value to set</param>
		internal void SetValueInternal(object value)
		{
			this._ignoreValuePropertyChange = true;
			try
			{
				this.Value = value;
			}
			finally
			{
				this._ignoreValuePropertyChange = false;
			}
		}

		#endregion  // Instance Methods

		#endregion  // Internal
		#region Private

		#region Instance Methods

		/// <summary>
		/// Creates an editor for the current property.
		/// </summary>
		/// <returns>An editor that can be used with the current property.</returns>
		private PropertyGridTypeEditorBase CreateDefaultTypeEditor()
		{
			// Built-in editors are matched in a fixed order: expandable and list kinds first, then
			// specific types, then standard values, then fonts. An enum takes StandardValuesEditor
			// even when its converter reports nothing.
			PropertyGridTypeEditorBase result = null;

			Type propertyType = this.PropertyType;
			string propertyName = this.PropertyName;

			if (this._propertyKind.Value == PropertyKindEnum.ExpandableObject)
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridExpandableObjectEditor();
			}
			else if (this._propertyKind.Value == PropertyKindEnum.List)
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridListEditor();
			}
			else if (propertyType == typeof(DateTime) || propertyType == typeof(DateTime?))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridDateTimeEditor();
			}
			else if (propertyType == typeof(Color))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridColorEditor();
			}
			else if (propertyType == typeof(Brush))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridBrushEditor();
			}
			else if (propertyType == typeof(bool) || propertyType == typeof(bool?))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridBooleanEditor();
			}
			else if (propertyType.IsEnum || (this.AreStandardValuesSupported && this.StandardValues.Count > 0))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridStandardValuesEditor();
			}
			else if (propertyType == typeof(FontFamily) || propertyType == typeof(FontWeight) ||
					 propertyType == typeof(FontStyle) || propertyType == typeof(FontStretch))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridFontInfoEditor();
			}
			if (null != result)
			{
				return result;
			}

			// Otherwise we need to do some extra work to determine the appropriate editor.
			if (propertyName == "Content" && (this.SourceObject is ContentControl || this.SourceObject is ContentPresenter))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridTextEditor();
				this.CanEditObjectTypeAsString = true;
			}
			else if (propertyName == "Tag" && this.SourceObject is System.Windows.FrameworkElement)
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridTextEditor();
				this.CanEditObjectTypeAsString = true;
			}
			else if (propertyName == "ToolTip" && this.SourceObject is System.Windows.FrameworkElement)
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridTextEditor();
				this.CanEditObjectTypeAsString = true;
			}
			else if (propertyName == "DataContext" && this.SourceObject is System.Windows.FrameworkElement)
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridTextEditor();
				this.CanEditObjectTypeAsString = true;
			}
			else if (propertyType == typeof(string) ||
					(this.Converter != null && this.Converter.CanConvertFrom(typeof(string))))
			{
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridTextEditor();
			}
			else
			{
				// With no string conversion available the value is shown read-only. The item
				// becomes read-only and reset support is recomputed, so reset is turned off.
				result = new Infragistics.Controls.Editors.Primitives.PropertyGridTextEditor(true);
				this.IsReadOnly = true;
				this.UpdateIsValueResetSupported();
			}

			return result;
		}

		private PropertyGridPropertyItem CreatePropertyItemForListEntry(object list, object listEntry, int listIndex,
			Type listEntryType, bool isReadOnly, PropertyGridPropertyItem parentListItem, ListTypeDescriptor listTypeDescriptor)
		{
			var newListEntryItem = new PropertyGridPropertyItem(
				list, GetPropertyNameFromListIndex(listIndex), string.Empty, listEntryType,
				isReadOnly, false);

			newListEntryItem.DisplayName = newListEntryItem.PropertyName;
			newListEntryItem.ListEntryIndex = listIndex;
			newListEntryItem.ParentItem = parentListItem;
			newListEntryItem.IsRemoveableFromList = parentListItem.CanRemoveEntriesFromList;

			var list2 = list as IList;
			if (list2 != null)
			{
				newListEntryItem.IsReadOnly = list2.IsReadOnly;
			}
			newListEntryItem._propertyDescriptor = listTypeDescriptor.AddProperty(newListEntryItem.PropertyName, listEntry, listEntryType, newListEntryItem);

			return newListEntryItem;
		}

		/// <summary>
		/// Depth-first: each child's editor is disconnected and its subtree counted before this
		/// level is cleared. The return value is the total number of descendants. For example, 2
		/// children where one has 3 grandchildren returns 5.
		/// </summary>
		private int DisconnectEditorsAndClearChildrenList()
		{
			int count = 0;

			foreach (PropertyGridPropertyItem item in this.ChildrenInternal)
			{
				// disconnect editor, but do not set _editorElementState to null.
				item.DisconnectEditor();

				count += item.DisconnectEditorsAndClearChildrenList();
			}

			int childCount = this.ChildrenInternal.Count;
			this.ChildrenInternal.Clear();

			return childCount + count;
		}

		/// <summary>
		/// Determines whether the supplied type can be instantiated with a list entry type.
		/// </summary>
		/// <param name="propType"></param>
		/// <param name="listType"></param>
		/// <param name="entryType"></param>
		/// <returns></returns>
		private bool GetCanCreateListEntry(Type propType, ListType listType, out Type entryType)
		{
			entryType = null;

			if (!listType.HasFlag(ListType.Collection))
			{
				return false;
			}

			Type genericType = propType.GetICollectionGenericType();

			if (null == genericType)
				return false;

			if (genericType.IsPrimitive || genericType == typeof(string))
			{
				// .Net specifies that Add methods for these types will work, so go with it.
				entryType = genericType;
				return true;
			}

			if (genericType.HasPublicParameterlessConstructor())
			{
				entryType = genericType;
				return true;
			}

			return false;
		}

		private bool GetDoesObjectHaveMethodWithName(object obj, string methodName)
		{
			if (obj == null)
				return false;

			return GetDoesTypeHaveMethodWithName(obj.GetType(), methodName);
		}

		private bool GetDoesObjectHaveResetMethodForProp(object obj, string propName)
		{
			if (obj == null)
				return false;

			return this.GetDoesObjectHaveMethodWithName(obj, "Reset" + propName);
		}

		private bool GetDoesObjectHaveShouldSerializeMethodForProp(object obj, string propName)
		{
			if (obj == null)
				return false;

			return this.GetDoesObjectHaveMethodWithName(obj, "ShouldSerialize" + propName);
		}

		private bool GetDoesTypeHaveMethodWithName(Type type, string methodName)
		{
			if (null == type)
				return false;

			return type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Any(m => m.Name == methodName);
		}

		/// <summary>
		/// The first matching definition wins, so the order of the collection matters. A definition
		/// with no target at all, or with no template, is skipped.
		/// </summary>
		private FrameworkElement GetEditorElementFromEditorDefinitions()
		{
			FrameworkElement result = null;

			PropertyGridEditorDefinitionCollection editorDefinitions = this.PropertyGrid.EditorDefinitions;

			if (null != editorDefinitions)
			{
				// Matching ignores case. The item's category is not trimmed, while the
				// definition's category is.
				string editItemCategory = string.IsNullOrEmpty(this.CategoryName) ? "" : this.CategoryName.ToLower();

				string editItemName = this.PropertyName.ToLower();

				foreach (PropertyGridEditorDefinition editorDefinition in editorDefinitions)
				{
					if (null == editorDefinition.TargetType &&
						(editorDefinition.TargetProperties == null || editorDefinition.TargetProperties.Count < 1) &&
						string.IsNullOrEmpty(editorDefinition.Category))
					{
						continue;
					}

					if (null == editorDefinition.EditTemplate && null == editorDefinition.ReadOnlyTemplate)
					{
						continue;
					}

					// type match
					bool typeMatch = null == editorDefinition.TargetType || editorDefinition.TargetType == this.PropertyType;

					// category match
					string customEditorCategory = string.IsNullOrEmpty(editorDefinition.Category) ? "" : editorDefinition.Category.Trim().ToLower();

					bool categoryMatch = string.IsNullOrEmpty(customEditorCategory) || customEditorCategory == editItemCategory;

					// property name match
					bool propertyNameMatch = GetIsPropNameCompatibleWithCustomTypeEditor(editItemName, editorDefinition);

					if (typeMatch && categoryMatch && propertyNameMatch)
					{
						result = this.LoadEditorDefinitionTemplate(editorDefinition);
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// For a null value, modifiability is judged from a new instance of the declared type. When
		/// construction fails, the list is treated as not modifiable.
		/// </summary>
		private bool GetIsListValueModifiable(Type listType, object listValue)
		{
			IList list = null;
			if (null != listValue)
			{
				list = listValue as IList;
				if (null == list)
				{
					return false;
				}
			}
			else
			{
				try
				{
					list = Activator.CreateInstance(listType) as IList;
				}
				catch (Exception)
				{
				}
			}

			return null != list && list.IsReadOnly == false;
		}

		/// <summary>
		/// Interfaces skip the exclusion list. A value type is rejected only when its converter
		/// does not expose sub-properties.
		/// </summary>
		private bool GetIsPropertyExpandableObject(object propertyValue)
		{
			Type propertyType = this.PropertyType;
			if (propertyType.IsPrimitive)
				return false;

			if (this.SourceObject == null)
				return false;

			bool converterSupportsProperties = this.Converter != null && this.Converter.GetPropertiesSupported();

			if (propertyType.IsInterface == false)
			{
				if ((propertyType.IsClass == false && converterSupportsProperties == false) ||
					propertyType == typeof(object) ||
					propertyType == typeof(string) ||
					propertyType == typeof(System.String) ||
					propertyType == typeof(System.Windows.Media.Color) ||
					propertyType == typeof(System.Windows.Media.Brush) ||
					propertyType == typeof(System.Windows.Media.FontFamily))
				{
					return false;
				}
			}

			bool isExpandableObject = false;

			// Some properties throw exceptions when their values are requested, so the reflected
			// property list is checked first before falling back to the converter.
			PropertyInfo[] propInfos = PropertyGridUtilities.GetPropertyInfoArray(propertyType);

			// Any public property on the type makes it expandable, before the converter is
			// consulted.
			isExpandableObject = propInfos.Count() > 0;

			// Then use the explicit setting or the converter
			if (!isExpandableObject)
				isExpandableObject = this.Converter is ExpandableObjectConverter;

			if (!isExpandableObject)
				isExpandableObject = converterSupportsProperties;

			this.UpdateCanCreateExpandableObjectInstance(isExpandableObject);

			// If this object is null, by default, don't allow expanding as we would throw an exception.
			if (isExpandableObject && propertyValue == null && this.CanCreateExpandableObjectInstance == false)
			{
				isExpandableObject = false;
			}

			this.UpdateExpandableObjectValueDescription(isExpandableObject, this.GetPropertyValue());

			return isExpandableObject;
		}

		/// <summary>
		/// String, Color, Brush, ResourceDictionary and TriggerCollection are excluded before the
		/// interface checks, so they are never treated as lists. The flags combine: a List&lt;T&gt;
		/// yields Collection | List | Enumerable.
		/// </summary>
		private ListType? GetPropertyListType(object propertyValue)
		{
			ListType? listType = null;

			Type type = this.PropertyType;

			if (type == typeof(System.String)
				|| type == typeof(string)
				|| type == typeof(System.Windows.Media.Color)
				|| type == typeof(System.Windows.Media.Brush)
				|| type == typeof(System.Windows.ResourceDictionary)
				|| type == typeof(System.Windows.TriggerCollection)
				)
			{
				return listType;
			}

			if (PropertyGridUtilities.GetDoesTypeImplementInterface(type, typeof(ICollection)))
			{
				listType = listType == null ? ListType.Collection : (listType | ListType.Collection);
			}
			if (PropertyGridUtilities.GetDoesTypeImplementInterface(type, typeof(IList)))
			{
				listType = listType == null ? ListType.List : (listType | ListType.List);
			}
			if (PropertyGridUtilities.GetDoesTypeImplementInterface(type, typeof(IEnumerable)))
			{
				listType = listType == null ? ListType.Enumerable : (listType | ListType.Enumerable);
			}

			if (listType != null)
			{
				// Resolve list entry stuff
				_customListTypeDescriptor = new ListTypeDescriptor();

				ListType listTypeValue = (ListType)listType;

				bool listValueModifiable = false;
				bool canCreateListEntry = false;

				// Only IList types can be modifiable. ICollection and IEnumerable alone count as
				// read-only.
				if (listTypeValue.HasFlag(ListType.List))
				{
					listValueModifiable = GetIsListValueModifiable(type, propertyValue);
				}
				else
				{
					listValueModifiable = false;
				}

				if (listValueModifiable)
				{
					Type listEntryType = null;
					canCreateListEntry = GetCanCreateListEntry(type, listTypeValue, out listEntryType);

					if (canCreateListEntry)
					{
						this._listEntryType = listEntryType;
					}
				}

				this.IsListModifiable = listValueModifiable;
				// Removal is offered for any modifiable list, but adding also requires an entry
				// type that can be constructed.
				CanAddEntryToList = listValueModifiable == false ? false : canCreateListEntry;
				CanRemoveEntriesFromList = listValueModifiable;

				this.UpdateListValueDescription(listTypeValue);
			}

			return listType;
		}
		#endregion // Instance Methods


		#region Static Methods

		/// <summary>
		/// For example, index 2 gives "[2]".
		/// </summary>
		private static string GetPropertyNameFromListIndex(int listIndex)
		{
			return string.Format("[{0}]", listIndex.ToString());
		}

		private static bool GetIsPropNameCompatibleWithCustomTypeEditor(string propertyName, PropertyGridEditorDefinition customTypeEditor)
		{
			var propertyNames = customTypeEditor.TargetProperties;
			if (propertyNames == null || propertyNames.Count < 1)
			{
				return true;
			}

			foreach (string propName in propertyNames)
			{
				if (propName.Trim().ToLower() == propertyName)
					return true;
			}
			return false;
		}

		private FrameworkElement LoadEditorDefinitionTemplate(PropertyGridEditorDefinition editorDefinition)
		{
			FrameworkElement retVal = null;
			if (null != editorDefinition)
			{
				if (this.IsReadOnly && null != editorDefinition.ReadOnlyTemplate)
				{
					retVal = (editorDefinition.ReadOnlyTemplate.LoadContent() as FrameworkElement);
				}
				else if (false == this.IsReadOnly && null != editorDefinition.EditTemplate)
				{
					retVal = (editorDefinition.EditTemplate.LoadContent() as FrameworkElement);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Resets every merged child when this item is a merge parent, otherwise resets only this
		/// item. The switch reads this item's _valueResetMode and PropertyName for every child, so
		/// all merged children are assumed to share this item's reset mode and property name.
		/// </summary>
		private void ResetPropertyValueSafe()
		{
			// Capacity is at least 1 because a non-merged item adds itself. Reading MergedChildren
			// here allocates an empty list on this item as a side effect.
			List<PropertyGridPropertyItem> propItems = new List<PropertyGridPropertyItem>(Math.Max(MergedChildren.Count, 1));

			if (this.IsMergeParent)
			{
				propItems.AddRange(this.MergedChildren);
			}
			else
			{
				propItems.Add(this);
			}

			foreach (var propItem in propItems)
			{
				var oldPropDesc = propItem.PropertyDescriptor;
				// get reference to source object
				var source = propItem.SourceObject;
				// Throws when a merged child has no source object. ResetValue checks only this
				// item's SourceObject before calling in.
				Type srcType = source.GetType();

				switch (this._valueResetMode)
				{
					case ValueResetMode.PropertyDescriptor:
						{
							// Uses the child's own CanResetValue, so a child whose value is
							// already at its default is skipped while the others are still reset.
							if (propItem.CanResetValue)
							{
								try
								{
									// note that this will not shouldSerialize the value ... the target is to completely reset the value which in this case is 
									// equal to defaulting the value
									srcType.InvokeMember("Reset" + this.PropertyName,
										BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance, null, source, null);
								}
								catch (Exception)
								{

								}
								finally
								{
									propItem.UpdateExpandableObjectValueDescription(propItem.IsExpandableResolved, propItem.GetPropertyValue());
								}
							}

							break;
						}

					case ValueResetMode.DefaultValueAttribute:
						{
							// The DefaultValueAttribute is read again from each child's descriptor
							// rather than taken from _defaultValueAttribute, because merged
							// children can each carry their own descriptor.
							var dva = oldPropDesc.Attributes.OfType<DefaultValueAttribute>().FirstOrDefault();
							if (dva != null)
							{
								SetPropertyValueSafe(propItem, dva.Value);

								propItem.UpdateExpandableObjectValueDescription(propItem.IsExpandableResolved, propItem.GetPropertyValue());
							}

							break;
						}
				}
			}

			// updates editor
			if (this.IsMergeParent)
				this._bindingAdapter.PushValueToEditor(this.GetPropertyValue());
		}

		private void SetPropertyValueSafe(PropertyGridPropertyItem propItem, object value)
		{
			try
			{
				propItem.PropertyDescriptor.SetValue(propItem.SourceObject, value);
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Creation is offered only for a null, writable value whose type has a public
		/// parameterless constructor.
		/// </summary>
		private void UpdateCanCreateExpandableObjectInstance(bool isExpandable)
		{
			var propertyValue = this.GetPropertyValue();
			this.CanCreateExpandableObjectInstance = isExpandable && propertyValue == null &&
				this.IsReadOnly == false && this.PropertyType.HasPublicParameterlessConstructor();
		}

		private void UpdateCanResetValue()
		{
			bool? canReset = null;
			if (this.IsValueResetSupported == false)
			{
				canReset = false;
			}
			else
			{
				canReset = this.GetCanResetValue();
			}

			if (false == canReset.HasValue)
			{
				canReset = false;
			}

			this.CanResetValue = (bool)canReset;
		}

		/// <summary>
		/// Requires Converter to be non-null whenever isExpandable is true.
		/// </summary>
		private void UpdateExpandableObjectValueDescription(bool isExpandable, object expandableObjectPropertyValue = null)
		{
			if (isExpandable)
			{
				this.ExpandableObjectValueDescription = this.Converter.ConvertToString(expandableObjectPropertyValue);
			}
			else
			{
				this.ExpandableObjectValueDescription = null;
			}
		}

		/// <summary>
		/// Throws through PropertyKind.Value when the kind has not been resolved. A list that is
		/// not an IList, or is null, leaves the flag unchanged.
		/// </summary>
		private void UpdateIsExpandableResolved()
		{
			if (this.PropertyKind.Value == PropertyKindEnum.ExpandableObject)
			{
				bool isExpandableResolved = this.IsExpandable && null != this.GetPropertyValue();
				if (isExpandableResolved != this.IsExpandableResolved)
				{
					this.IsExpandableResolved = isExpandableResolved;
				}
			}
			else if (this.IsListTypeProperty)
			{
				var list = (this.GetPropertyValue() as IList);
				if (list != null)
				{
					IsExpandableResolved = IsExpandable && (list.Count > 0);
				}
			}
		}

		private void UpdateIsValueResetSupported()
		{
			this.IsValueResetSupported = this.GetIsValueResetSupported();
		}

		/// <summary>
		/// The text is the localized kind label plus the type arguments, with ", Count: n" appended
		/// only for IList or ICollection values.
		/// </summary>
		private void UpdateListValueDescription(ListType listType, object listPropertyValue = null)
		{
			string itemTypes = PropertyGridUtilities.GetGenericTypeArgumentsAsString(this.PropertyType);

			string propertyTypeDisplayText = string.Empty;
			if (listType.HasFlag(ListType.List))
			{
				propertyTypeDisplayText = string.Format(PropertyGridUtilities.GetString("ListDescriptionLiteral_List") + "{0}", itemTypes);
			}
			else if (listType.HasFlag(ListType.Collection))
			{
				propertyTypeDisplayText = string.Format(PropertyGridUtilities.GetString("ListDescriptionLiteral_Collection") + "{0}", itemTypes);
			}
			else if (listType.HasFlag(ListType.Enumerable))
			{
				propertyTypeDisplayText = string.Format(PropertyGridUtilities.GetString("ListDescriptionLiteral_Enumerable") + "{0}", itemTypes);
			}

			if (null == listPropertyValue)
			{
				listPropertyValue = this.GetPropertyValue();
			}

			string listItemCountStr = string.Empty;
			if (listPropertyValue != null)
			{
				// For example, with 3 entries the suffix is ", Count: 3".
				string itemCounts = ", " + PropertyGridUtilities.GetString("ListDescriptionLiteral_Count") + ": {0}";
				if (listPropertyValue is IList)
				{
					listItemCountStr = string.Format(itemCounts, ((IList)listPropertyValue).Count);
				}
				else if (listPropertyValue is ICollection)
				{
					listItemCountStr = string.Format(itemCounts, ((ICollection)listPropertyValue).Count);
				}
			}

			this.ListValueDescription = string.Format("{0}{1}", propertyTypeDisplayText, listItemCountStr);
		}


		#endregion // Static Methods

		#region ListTypeDescriptor
		private class ListTypeDescriptor : CustomTypeDescriptor
		{
			readonly ICollection<PropertyDescriptor> _propertyDescriptors = new List<PropertyDescriptor>();

			internal ListTypeDescriptor()
			{

			}

			public ListPropertyDescriptor AddProperty(string name, object value, Type type, PropertyGridPropertyItem underlyingPropertyItem)
			{
				var newProp = new ListPropertyDescriptor(name, value, type, underlyingPropertyItem);
				_propertyDescriptors.Add(newProp);
				return newProp;
			}

			#region Overrides of CustomTypeDescriptor

			public override PropertyDescriptorCollection GetProperties()
			{
				return new PropertyDescriptorCollection(_propertyDescriptors.ToArray());
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				return this.GetProperties();
			}

			public override EventDescriptorCollection GetEvents()
			{
				return null;
			}

			public override EventDescriptorCollection GetEvents(Attribute[] attributes)
			{
				return null;
			}

			#endregion
		}

		/// <summary>
		/// Holds one list entry's value as a snapshot. SetValue updates the snapshot and pushes the
		/// value through the entry row's adapter when one is connected.
		/// </summary>
		private class ListPropertyDescriptor : PropertyDescriptor
		{
			object _value;
			readonly Type _type;
			private readonly PropertyGridPropertyItem _underlyingPropertyItem;

			public ListPropertyDescriptor(string name, object value, Type type, PropertyGridPropertyItem underlyingPropertyItem)
				: base(name, null)
			{
				_value = value;
				this._type = type;
				this._underlyingPropertyItem = underlyingPropertyItem;
			}

			#region Overrides of PropertyDescriptor

			public override bool CanResetValue(object component)
			{
				// Compares by reference, so a boxed value-type default never compares equal and
				// this returns true.
				return _value != this.GetDefaultValue();
			}

			public override Type ComponentType
			{
				get { throw new NotSupportedException(); }
			}

			public override object GetValue(object component)
			{
				return _value;
			}

			public override bool IsReadOnly
			{
				get { return false; }
			}

			public override Type PropertyType
			{
				get { return _type; }
			}

			public override void ResetValue(object component)
			{
				SetValue(component, GetDefaultValue());
			}

			public override void SetValue(object component, object value)
			{
				_value = value;
				if (this._underlyingPropertyItem != null && this._underlyingPropertyItem._bindingAdapter != null)
				{
					this._underlyingPropertyItem._bindingAdapter.PushValueToSource(value);
				}
			}

			public override bool ShouldSerializeValue(object component)
			{
				throw new NotSupportedException();
			}

			public override void AddValueChanged(object component, EventHandler handler)
			{
				base.AddValueChanged(component, handler);
			}
			#endregion

			/// <summary>
			/// Value types default to a new instance, and reference types default to null.
			/// </summary>
			private object GetDefaultValue()
			{
				object value;
				if (this._type.IsValueType)
				{
					try
					{
						value = Activator.CreateInstance(this._type);
					}
					catch (Exception)
					{
						value = null;
					}
				}
				else
				{
					return null;
				}

				return value;
			}

			/// <summary>
			/// Sets _value without pushing back to source, in case it's out of sync.
			/// </summary>
			/// <param name="value"></param>
			internal void UpdateValue(object value)
			{
				this._value = value;
			}
		}
		#endregion // ListTypeDescriptor
		#endregion
	}
}
