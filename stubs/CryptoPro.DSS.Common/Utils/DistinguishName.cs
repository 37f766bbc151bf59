// Замена CryptoPro.DSS.Common (библиотека производителя DSS): только члены, которые вызывает проект.
using System;
using System.Collections.Generic;
using System.Text;

namespace CryptoPro.DSS.Common.Utils
{
    /// <summary>
    /// Имя X.500 в строковом виде (как X509Certificate2.Subject), разобранное на RDN с OID
    /// </summary>
    public class DistinguishName
    {
        private static readonly Dictionary<string, string> KnownOids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["CN"] = "2.5.4.3",
            ["SN"] = "2.5.4.4",
            ["SERIALNUMBER"] = "2.5.4.5",
            ["C"] = "2.5.4.6",
            ["L"] = "2.5.4.7",
            ["S"] = "2.5.4.8",
            ["ST"] = "2.5.4.8",
            ["STREET"] = "2.5.4.9",
            ["O"] = "2.5.4.10",
            ["OU"] = "2.5.4.11",
            ["T"] = "2.5.4.12",
            ["TITLE"] = "2.5.4.12",
            ["G"] = "2.5.4.42",
            ["GN"] = "2.5.4.42",
            ["GIVENNAME"] = "2.5.4.42",
            ["E"] = "1.2.840.113549.1.9.1",
            ["EMAIL"] = "1.2.840.113549.1.9.1",
            ["EMAILADDRESS"] = "1.2.840.113549.1.9.1",
            ["DC"] = "0.9.2342.19200300.100.1.25",
            ["INN"] = "1.2.643.3.131.1.1",
            ["ИНН"] = "1.2.643.3.131.1.1",
            ["OGRN"] = "1.2.643.100.1",
            ["ОГРН"] = "1.2.643.100.1",
            ["SNILS"] = "1.2.643.100.3",
            ["СНИЛС"] = "1.2.643.100.3",
            ["INNLE"] = "1.2.643.100.4",
            ["ИНН ЮЛ"] = "1.2.643.100.4",
        };

        public DistinguishName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            foreach (var part in Split(name))
            {
                var separator = part.IndexOf('=');
                if (separator <= 0)
                {
                    throw new FormatException($"Некорректный RDN [{part}] в имени [{name}]");
                }
                RDNs.Add(new Rdn { OID = ToOid(part.Substring(0, separator).Trim(), name), Value = Unescape(part.Substring(separator + 1).Trim()) });
            }
        }

        public List<Rdn> RDNs { get; } = new List<Rdn>();

        public class Rdn
        {
            public string OID { get; set; }
            public string Value { get; set; }
        }

        private static string ToOid(string type, string name)
        {
            if (type.StartsWith("OID.", StringComparison.OrdinalIgnoreCase))
            {
                type = type.Substring(4);
            }
            if (KnownOids.TryGetValue(type, out var oid))
            {
                return oid;
            }
            if (type.Length > 0 && char.IsDigit(type[0]) && type.IndexOf('.') > 0)
            {
                return type;
            }
            throw new FormatException($"Неизвестный тип RDN [{type}] в имени [{name}]");
        }

        /// <summary>
        /// Делит имя на RDN по ',', ';' и '+' вне кавычек и экранирования
        /// </summary>
        private static IEnumerable<string> Split(string name)
        {
            var current = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                if (c == '\\' && i + 1 < name.Length)
                {
                    current.Append(c).Append(name[++i]);
                    continue;
                }
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (!quoted && (c == ',' || c == ';' || c == '+'))
                {
                    yield return current.ToString();
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            if (quoted)
            {
                throw new FormatException($"Незакрытая кавычка в имени [{name}]");
            }
            if (current.ToString().Trim().Length > 0)
            {
                yield return current.ToString();
            }
        }

        /// <summary>
        /// Снимает кавычки ("" внутри означает ") и экранирование '\'
        /// </summary>
        private static string Unescape(string value)
        {
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                return value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
            }
            var result = new StringBuilder();
            for (var i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    i++;
                }
                result.Append(value[i]);
            }
            return result.ToString();
        }
    }
}
