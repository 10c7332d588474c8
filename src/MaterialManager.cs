/*
 * Inspector-configured material setups for four quality tiers, each tier having a MaterialSetting
 * array and a string list, with the tiers named by the nested Quality enum. Start calls
 * UpdateCurrentSettings once when the component starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialManager : MonoBehaviour {
    public MaterialSetting[] lowSettings;
    public MaterialSetting[] medSettings;
    public MaterialSetting[] highSettings;
    public MaterialSetting[] vhighSettings;

    public List<string> low;
    public List<string> med;
    public List<string> high;
    public List<string> vhigh;

    void Start(){
        UpdateCurrentSettings();
    }

    public enum Quality{
        Low,
        Medium,
        High,
        VeryHigh
    }
    
    [System.Serializable]
    public class MaterialSetting
    {
        public Material material;
        public Shader shader;
        public string texture;
    }
    
    public void UpdateCurrentSettings(){
    }
}
