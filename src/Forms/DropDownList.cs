/*
 * Renders a standard Blazor InputSelect over a dictionary of values and display texts, optionally
 * wrapped in a labelled form-group row. Value, ValueChanged and ValueExpression are passed
 * straight through, so the InputSelect does the binding, parsing and EditContext notification. An
 * optional leading option shows DefaultText and carries a value computed once in OnInitialized.
 * Both branches of BuildRenderTree build the same options and a validation message for the bound
 * field; they differ in the label and wrapper.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Priberex.ElroZa.Adapters.Blazor.Components.Forms
{
	public class DropDownList<ValueType> : ComponentBase
	{
		[Parameter]
		public ValueType Value { get; set; }

		[Parameter]
		public EventCallback<ValueType> ValueChanged { get; set; }

		[Parameter]
		public Expression<Func<ValueType>> ValueExpression { get; set; }

		[Parameter]
		public IDictionary<ValueType, string> Data { get; set; }

		[Parameter]
		public string Label { get; set; }

		[Parameter]
		public bool Disabled { get; set; }

		[Parameter]
		public string DefaultText { get; set; } = "Selezionare un valore";

		[Parameter]
		public string LabelClass { get; set; } = "col-sm-3";

		[Parameter]
		public string FieldClass { get; set; } = "col-sm";

		[Parameter]
		public bool FormGroup { get; set; } = true;

		/// <summary>
		/// Value written into the leading DefaultText option.
		/// </summary>
		private ValueType defaultValue;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			// For Nullable<T> over a struct this creates a new T, so int? gives 0 and Guid? gives
			// Guid.Empty rather than null. Every other type gets default, for example 0 for int
			// and null for string.
			var underlyingType = Nullable.GetUnderlyingType(typeof(ValueType));
			if (underlyingType != null && underlyingType.IsValueType)
			{
				defaultValue = (ValueType)Activator.CreateInstance(underlyingType);

			}
			else
			{
				defaultValue = default(ValueType);
			}
		}

		protected override void BuildRenderTree(RenderTreeBuilder __builder)
		{
			// False renders just the select and its validation message, with no label or column
			// wrappers.
			if (FormGroup)
			{
				__builder.OpenElement(0, "div");
				__builder.AddAttribute(1, "class", "form-group row");
				__builder.OpenElement(2, "label");
				__builder.AddAttribute(3, "class", LabelClass + " col-form-label");
				__builder.AddContent(4, Label);
				__builder.CloseElement();
				__builder.AddMarkupContent(5, "\n        ");
				__builder.OpenElement(6, "div");
				__builder.AddAttribute(7, "class", FieldClass);
				__builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputSelect<ValueType>>(8);
				__builder.AddAttribute(9, "Value", Value);
				__builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<ValueType>(this, ValueChanged));
				__builder.AddAttribute(11, "ValueExpression", ValueExpression);
				// A false value leaves the disabled attribute off the rendered element.
				__builder.AddAttribute(12, "disabled", Disabled);
				__builder.AddAttribute(13, "class", "form-control");
				__builder.AddAttribute(14, "ChildContent", (RenderFragment)(__builder2 =>
				{
					// A null, empty or whitespace DefaultText leaves out the leading option.
					if (!string.IsNullOrWhiteSpace(DefaultText))
					{
						__builder2.OpenElement(15, "option");
						__builder2.AddAttribute(16, "value", defaultValue);
						__builder2.AddContent(17, DefaultText);
						__builder2.CloseElement();
					}

					// Data must be set, since iterating a null dictionary throws. Options follow
					// the dictionary's enumeration order, and each key becomes an option value
					// with its text as the caption.
					foreach (KeyValuePair<ValueType, string> dataItem in Data)
					{
						__builder2.OpenElement(18, "option");
						__builder2.AddAttribute(19, "value", dataItem.Key);
						__builder2.AddContent(20, dataItem.Value);
						__builder2.CloseElement();
					}
				}));
				__builder.CloseComponent();
				__builder.AddMarkupContent(21, "\n            ");
				__builder.OpenComponent<ValidationMessage<ValueType>>(22);
				__builder.AddAttribute(23, "For", ValueExpression);
				__builder.CloseComponent();
				__builder.CloseElement();
				__builder.CloseElement();
			}
			else
			{
				// Same select and options as above, without the label and column elements.
				__builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputSelect<ValueType>>(24);
				__builder.AddAttribute(25, "Value", Value);
				__builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<ValueType>(this, ValueChanged));
				__builder.AddAttribute(27, "ValueExpression", ValueExpression);
				__builder.AddAttribute(28, "class", "form-control");
				__builder.AddAttribute(29, "ChildContent", (RenderFragment)(__builder2 =>
				{
					if (!string.IsNullOrWhiteSpace(DefaultText))
					{
						__builder2.OpenElement(30, "option");
						__builder2.AddAttribute(31, "value", defaultValue);
						__builder2.AddContent(32, DefaultText);
						__builder2.CloseElement();
					}

					foreach (KeyValuePair<ValueType, string> dataItem in Data)
					{
						__builder2.OpenElement(33, "option");
						__builder2.AddAttribute(34, "value", dataItem.Key);
						__builder2.AddContent(35, dataItem.Value);
						__builder2.CloseElement();
					}
				}));
				__builder.AddAttribute(39, "disabled", Disabled);
				__builder.CloseComponent();
				__builder.AddMarkupContent(36, "\n    ");
				__builder.OpenComponent<ValidationMessage<ValueType>>(37);
				__builder.AddAttribute(38, "For", ValueExpression);
				__builder.CloseComponent();
			}
		}
	}
}
