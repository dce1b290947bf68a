using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// One irrigation program, as an Irrigation node keeps its list in its JSON value: the zone's
/// index, the days it runs on (a 7-bit mask, one bit a weekday), whether it is enabled, and how
/// long it runs.
/// </summary>
public class GardenModel
{
    static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { IncludeFields = true };

    public int zone;
    public int days;
    public bool enabled;
    public TimeSpan duration;

    [JsonConstructor]
    public GardenModel(int zone, int days, bool enabled, TimeSpan duration)
    {
        this.zone = zone;
        this.days = days;
        this.enabled = enabled;
        this.duration = duration;
    }

    public static string ToJSON(List<GardenModel> models)
    {
        return JsonSerializer.Serialize(models, _jsonOptions);
    }

    // An empty value reads as no programs.
    public static List<GardenModel> FromJSON(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return new List<GardenModel>();
        }
        return JsonSerializer.Deserialize<List<GardenModel>>(json, _jsonOptions) ?? new List<GardenModel>();
    }
}
