/*
 * Fills marked fields of a MonoBehaviour by reflection: Inject walks its instance fields and
 * assigns either a scene-wide object or a component on the same GameObject, depending on the
 * field's attribute.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace CydeVik.Injection
{
	[AttributeUsage (AttributeTargets.Field)]
	public class FindObject : Attribute
	{

		public FindObject ()
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class GetComponent : Attribute
	{
		public GetComponent ()
		{
		}
	}

	public static class ExtendedMonoBehaviour
	{

		public static void Inject (this MonoBehaviour mono)
		{
			foreach (FieldInfo field in mono.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{

				// A field carrying both attributes is filled by FindObject, and unmarked fields
				// are left untouched.
				if (Attribute.GetCustomAttribute(field, typeof(FindObject)) != null)
				{
					// If no match is found, null is written, overwriting any existing value.
					field.SetValue (mono, UnityEngine.Object.FindObjectOfType(field.FieldType));
				}
				else if (Attribute.GetCustomAttribute(field, typeof(GetComponent)) != null)
				{
					field.SetValue (mono, mono.GetComponent(field.FieldType));
				}
			}
		}

	}
}
