/*
 * Declares the runtime editor's contracts. A selector, keyed by component type or shader name,
 * builds an untyped converter and lists the property descriptors to show. Two callback delegates
 * and a three-value enum are also declared.
 */
using System;

namespace Battlehub.RTEditor
{
	public interface IComponentPropertySelector
	{
		Type ComponentType { get; }
		object CreateConverter(ComponentEditor editor);
		PropertyDescriptor[] GetProperties(ComponentEditor editor, object converter);
	}

	public interface IMaterialPropertySelector
	{
		string ShaderName { get; }
		object CreateConverter(MaterialEditor editor);
		MaterialPropertyDescriptor[] GetProperties(MaterialEditor editor, object converter);
	}

	public delegate void PropertyEditorCallback();

	public delegate void RuntimeResourceEventHandler(Battlehub.RTHandles.ProjectItem projectItem);

	public enum TestEnum
	{
		One = 0,
		Two = 1,
		Three = 2,
	}
}
