using System.Reflection;

namespace Garlelio.Common.Extensions;

public static class MapExtensions
{
    /// <summary>
    /// Copies the properties of T from source into target, by name. T is usually the interface
    /// both sides share (e.g. dto.Map(this) copies the dto's setup fields into this record);
    /// properties outside T, such as the record's Id, are left alone.
    /// </summary>
    public static void Map<T>(this T source, T target)
    {
        if (source == null || target == null)
            return;

        var type = typeof(T);
        var properties = type.IsInterface
            ? type.GetProperties().Concat(type.GetInterfaces().SelectMany(i => i.GetProperties()))
            : type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (var property in properties)
        {
            if (!property.CanRead || property.GetIndexParameters().Length > 0)
                continue;

            var setter = property.CanWrite ? property : target.GetType().GetProperty(property.Name);
            if (setter == null || !setter.CanWrite || !setter.PropertyType.IsAssignableFrom(property.PropertyType))
                continue;

            setter.SetValue(target, property.GetValue(source));
        }
    }
}
