/*
 * Marks fields, properties or methods for a custom inspector drawer.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class ShowOnlyAttribute : PropertyAttribute
{
}
