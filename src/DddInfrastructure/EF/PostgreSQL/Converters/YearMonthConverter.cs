/*
 * Lets System.Text.Json read and write NodaTime YearMonth values as ISO year-month strings
 * (yyyy-MM) by handing both directions to NodaTime's pattern converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using NodaTime;
using NodaTime.Serialization.SystemTextJson;
using NodaTime.Text;

namespace Priberex.DddInfrastructure.EF.PostgreSQL.Converters;

public class YearMonthConverter : JsonConverter<YearMonth>
{
    /// <summary>
    /// A single static converter serves all instances; text that does not match the ISO pattern
    /// fails to parse.
    /// </summary>
    private static readonly NodaPatternConverter<YearMonth> converter = new(YearMonthPattern.Iso);

    public override YearMonth Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => converter.Read(ref reader, typeToConvert, options);

    public override void Write(Utf8JsonWriter writer, YearMonth value, JsonSerializerOptions options)
        => converter.Write(writer, value, options);
}
