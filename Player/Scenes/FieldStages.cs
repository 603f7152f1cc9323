// The Field scene's stages and the NPC data their props hold, read from FieldStages.json and FieldNpcDatas.json.
// The values are read as the scene file and the assets hold them (JsonUtility over the serialized fields); what the
// scene file links by reference (colour and effect settings, NpcData, event settings, cut scenes) is linked here by name.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Field;
using Field.Event;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering.PostProcessing;

public static partial class Scenes
{
    /// <summary>
    /// Builds one FieldStage per entry of FieldStages.json under parent, in file order, placing its
    /// symbols, NPC props and hit areas as children before filling its reference fields. The NPC
    /// data is loaded first because props and areas look theirs up by name.
    /// </summary>
    static FieldStage[] FieldStages(Transform parent, Dictionary<string, PlayableAsset> cuts)
    {
        var npcDatas = FieldNpcDatas(cuts);
        // The JsonDocument is disposed when this method returns, so every lazy Select over it is
        // forced with ToArray before then.
        using var file = JsonDocument.Parse(SceneKit.Data("FieldStages.json"));
        return file.RootElement.GetProperty("stages").EnumerateArray().Select(json =>
        {
            // Overwrites FieldStage's serialized fields from the whole stage object; JsonUtility
            // ignores keys that have no matching field.
            var stage = FieldValues(SceneKit.Make(json.GetProperty("name").GetString(), parent).AddComponent<FieldStage>(), json);
            // Each stage gets a new, empty post-process profile named after it.
            var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
            profile.name = stage.name;
            var symbols = json.GetProperty("symbols").EnumerateArray().Select(symbol =>
            {
                var symbolObject = FieldPlaced(symbol, stage.transform);
                // Symbols get a SpriteRenderer and an empty childRenderers array.
                return SceneKit.Set(FieldValues(symbolObject.AddComponent<SymbolController>(), symbol),
                    "rend", symbolObject.AddComponent<SpriteRenderer>(), "childRenderers", new SpriteRenderer[0]);
            }).ToArray();
            foreach (var prop in json.GetProperty("props").EnumerateArray())
            {
                var propObject = FieldCell(FieldPlaced(prop, stage.transform));
                // A prop whose npcData name is not in FieldNpcDatas.json throws here.
                SceneKit.Set(FieldValues(propObject.AddComponent<NpcEventProp>(), prop), "data", npcDatas[prop.GetProperty("npcData").GetString()]);
            }
            foreach (var area in json.GetProperty("areas").EnumerateArray())
            {
                var areaObject = FieldPlaced(area, stage.transform);
                // The area's Collider and its GenericHitEventTrigger are both filled from the same
                // JSON object.
                FieldValues(areaObject.AddComponent<Collider>(), area);
                SceneKit.Set(FieldValues(areaObject.AddComponent<GenericHitEventTrigger>(), area), "data", npcDatas[area.GetProperty("npcData").GetString()]);
            }
            // The colour and effect settings are new assets made from the nested objects; these
            // references are set after FieldValues, so the stage JSON cannot overwrite them.
            return SceneKit.Set(stage, "colorSetting", FieldAsset<FieldColorSetting>(json.GetProperty("colorSetting")),
                "renderEffectSetting", FieldAsset<RenderEffectSetting>(json.GetProperty("renderEffectSetting")),
                "postProcessProfile", profile, "symbolControllers", symbols);
        }).ToArray();
    }

    /// <summary>The NpcData assets by name: their event entities, each with its event settings (named by type).</summary>
    static Dictionary<string, NpcData> FieldNpcDatas(Dictionary<string, PlayableAsset> cuts)
    {
        // Dictionary.Add throws on a duplicate NpcData name.
        using var file = JsonDocument.Parse(SceneKit.Data("FieldNpcDatas.json"));
        var datas = new Dictionary<string, NpcData>();
        foreach (var json in file.RootElement.GetProperty("npcDatas").EnumerateArray())
        {
            // Each entity's plain fields come from its JSON; eventSettings is then replaced by
            // settings built one by one through FieldEventSetting.
            var entities = json.GetProperty("eventEntities").EnumerateArray().Select(entity =>
                SceneKit.Set(JsonUtility.FromJson<EventEntity>(entity.GetRawText()), "eventSettings",
                    entity.GetProperty("eventSettings").EnumerateArray().Select(setting => FieldEventSetting(setting, cuts)).ToArray())).ToArray();
            var data = SceneKit.Set(ScriptableObject.CreateInstance<NpcData>(), "eventEntities", entities);
            data.name = json.GetProperty("name").GetString();
            datas.Add(data.name, data);
        }
        return datas;
    }

    static AbstractNpcEventSetting FieldEventSetting(JsonElement json, Dictionary<string, PlayableAsset> cuts)
    {
        // The type name is looked up in the assembly that defines AbstractNpcEventSetting, so it
        // must be a full type name from that assembly.
        var type = typeof(AbstractNpcEventSetting).Assembly.GetType(json.GetProperty("type").GetString());
        var setting = FieldValues((AbstractNpcEventSetting)ScriptableObject.CreateInstance(type), json);
        // Only cut-scene settings get a cutScenes list, turned from names into the timelines built
        // by FieldCutStage.
        if (setting is CutSceneEventSetting)
            SceneKit.Set(setting, "cutScenes", json.GetProperty("cutScenes").EnumerateArray().Select(cut => cuts[cut.GetString()]).ToList());
        return setting;
    }

    static GameObject FieldPlaced(JsonElement json, Transform parent)
    {
        var placed = SceneKit.Make(json.GetProperty("name").GetString(), parent);
        // The position is a JSON object with x, y and z, set in world space after parenting.
        placed.transform.position = JsonUtility.FromJson<Vector3>(json.GetProperty("position").GetRawText());
        return placed;
    }

    static T FieldAsset<T>(JsonElement json) where T : ScriptableObject => FieldValues(ScriptableObject.CreateInstance<T>(), json);

    static T FieldValues<T>(T target, JsonElement json)
    {
        // Fields absent from the JSON keep their current values; JsonUtility writes only matching
        // serialized fields.
        JsonUtility.FromJsonOverwrite(json.GetRawText(), target);
        return target;
    }
}
