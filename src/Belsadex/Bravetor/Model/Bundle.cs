using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Model
{
    [Serializable]
    public class Bundle
    {
        public enum Platform
        {
            Android,
            iOS,
            Editor
        }

        public enum Type
        {
            sounds,
            voices,
            scene,
            gaf,
            other,
            gaf_sd,
            gaf_hd,
            letter,
            letter_sd,
            letter_hd
        }

        public string name;
        public int version;
        public string group;
        public Dictionary<Platform, string> urls;
        public string activityId;

        public Bundle(string activityId, JSON jsonData)
        {
            this.activityId = activityId;
            SetData(jsonData);
        }

        public void SetData(JSON jsonData)
        {
            name = jsonData.ToString("name");
            version = jsonData.ToInt("version");
            group = jsonData.ToString("group");
            if (string.IsNullOrEmpty(group))
                group = GetMyType(name);
            if (string.IsNullOrEmpty(group))
                group = name;
            urls = new Dictionary<Platform, string>();
            
            if (jsonData.fields.ContainsKey("urls"))
            {
                Dictionary<string, object> dic = jsonData.ToJSON("urls").fields;
                foreach (KeyValuePair<string, object> pair in dic)
                {
                    try
                    {
                        Platform plat = (Platform)Enum.Parse(typeof(Platform), pair.Key, true);
                        urls.Add(plat, (string)pair.Value);
                    }
                    catch (Exception ex)
                    {
                        DebugSystem.LogError("Bundle_Set_Data", "Error while parsing bundle url platform (" + ex + ")");
                    }
                }
            }
        }

        public JSON ToJSON()
        {
            return new JSON() { fields = { { "name", name }, { "version", version } } };
        }

#pragma warning disable
        public string GetURL()
        {
            Platform pred = Platform.Editor;

            #if UNITY_ANDROID && !UNITY_EDITOR
                pred = Platform.Android;
                
            #elif UNITY_IOS && !UNITY_EDITOR
                pred = Platform.iOS;
            #endif

            string path = null;
            if (urls.ContainsKey(pred))
                path = urls[pred];

            return path;
        }

        private string GetMyType(string name)
        {
            if (name.Contains("gaf"))
            {
                if (name.ToLower().Contains("_hd"))
                    return Type.gaf_hd.ToString();
                if (name.ToLower().Contains("_sd"))
                    return Type.gaf_sd.ToString();

                return Type.gaf.ToString();
            }
            if (name.ToLower().Contains("_scene"))
                return Type.scene.ToString();
            if (name.ToLower().Contains("_sounds"))
                return Type.sounds.ToString();
            if (name.ToLower().Contains("_voices"))
                return Type.voices.ToString();
            if (name.ToLower().Contains("_other"))
                return Type.other.ToString();
            
            return null;
        }

    }

}
