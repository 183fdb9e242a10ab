/*
 * Maps enum members to display text and back through their DescriptionAttribute, using the member
 * name when none is present. GetDescription is the single lookup that the dictionary and
 * observable-list builders apply to every value. GetValueFromDescription reverses it by scanning
 * the type's public fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Garlelio.Core.ToolkitBase.Data.Types;

public static class EnumHelper
{
    public static string GetDescription<T>(this T value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        // Looks up the field named by ToString; a combined flags value such as "A, B" matches no
        // field, so its ToString text is returned unchanged.
        string description = value.ToString();
        DescriptionAttribute[]? attributes = (DescriptionAttribute[]?)value.GetType().GetField(description)?.GetCustomAttributes(
            typeof(DescriptionAttribute), false
        );
        if (attributes != null && attributes.Length > 0)
        {
            description = attributes[0].Description;
        }

        return description;
    }

    public static Dictionary<T, string> ToDictionary<T>(this Type type) where T : new()
    {
        if (type == null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        // Enum.GetValues lists aliases that share an underlying value separately, so such an enum
        // makes ToDictionary throw on the duplicate key; T must be the enum type itself or Cast
        // fails.
        return Enum.GetValues(type).Cast<T>().ToDictionary(value => value, GetDescription);
    }

    public static Dictionary<T, string> EnumToDictionary<T>() where T : new() => typeof(T).ToDictionary<T>();

    public static ObservableCollection<string> ToObservableValues<T>(this Type type) where T : new()
    {
        if (type == null)
        {
            throw new ArgumentNullException(nameof(type));
        }

        ObservableCollection<string> _list = new ObservableCollection<string>();
        foreach (T? value in Enum.GetValues(type))
        {
            _list.Add(GetDescription(value));
        }

        return _list;
    }

    /// <summary>
    /// Convert the Description back to an enum
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="description"></param>
    /// <returns></returns>
    public static T? GetValueFromDescription<T>(this string description) where T : Enum
    {
        var type = typeof(T);

        foreach (var field in type.GetFields())
        {
            // A member carrying a description matches only on that text, never on its name;
            // members without one match on the exact, case-sensitive name.
            if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                if (attribute.Description == description)
                {
                    return (T?)field.GetValue(null);
                }
            }
            else
            {
                if (field.Name == description)
                {
                    return (T?)field.GetValue(null);
                }
            }
        }

        throw new ArgumentException("Not found.", nameof(description));
    }
}
