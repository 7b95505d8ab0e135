/*
 * Attribute marking an asset reference field, with an optional asset type.
 */
using System;
using UnityEngine;

public class AssetReferenceAttribute : PropertyAttribute
{
	public AssetReferenceAttribute(Type type)
	{
		this.type = type;
	}

	public AssetReferenceAttribute()
	{
	}

	public Type type;

	public bool m_warning;
}
