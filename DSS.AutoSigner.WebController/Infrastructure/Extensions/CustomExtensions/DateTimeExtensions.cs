using System;

namespace DSS.AutoSigner.WebController.Infrastructure.Extensions.CustomExtensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Сравнение моментов времени с учётом DateTimeKind (Unspecified считается UTC, как время из базы данных);
        /// отсутствующее значение считается бесконечно поздним.
        /// </summary>
        public static int SafeCompare(this DateTime value, DateTime? other)
        {
            if (other == null)
            {
                return -1;
            }

            return ToUtc(value).CompareTo(ToUtc(other.Value));
        }

        private static DateTime ToUtc(DateTime value)
        {
            switch (value.Kind)
            {
                case DateTimeKind.Local:
                    return value.ToUniversalTime();
                case DateTimeKind.Unspecified:
                    return DateTime.SpecifyKind(value, DateTimeKind.Utc);
                default:
                    return value;
            }
        }
    }
}
