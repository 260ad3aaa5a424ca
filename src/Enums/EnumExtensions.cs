/*
 * Reads the DisplayAttribute name declared on an enum value.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Taltelor.EnterpriseBlazor.Enums
{
    public static class EnumExtensions
    {
        public static string? GetDisplayName(this Enum enumValue)
        {
            // Returns null when no member matches the value or the member carries no DisplayAttribute.
            return enumValue.GetType()?.GetMember(enumValue.ToString())?.FirstOrDefault()?.GetCustomAttribute<DisplayAttribute>()?.Name;
        }
    }
}
