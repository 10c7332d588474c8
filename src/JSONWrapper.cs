/*
 * Wraps a decoded JSON object (an IDictionary from MiniJSON) with typed put and get helpers. A
 * string that fails to decode, or decodes to something other than an object, leaves data null;
 * every Get then reports failure, while the Put methods require data to be non-null. Get overloads
 * write to the ref target and return whether a value was found and parsed, and the GetX(name,
 * default) forms fold failure into the default. Nested objects and arrays are wrapped or turned
 * into IJSONEntity instances, and ToCustomType picks a factory by the object's "__type" field.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class JSONWrapper : IJSONEncodable, IJSONEntity{
	public delegate IJSONEntity GetDefaultEntity();
	/// <summary>
	/// A static registry filled by AddFactory; a repeated key throws from Dictionary.Add.
	/// </summary>
	private static Dictionary<string, GetDefaultEntity> factories = new Dictionary<string, GetDefaultEntity>();
	
	public System.Collections.IDictionary data;

	/// <summary>
	/// Starts with an empty object, so the Put methods have a dictionary to write into.
	/// </summary>
	public JSONWrapper():this("{}"){}

	public JSONWrapper(IDictionary json){
		this.data = json;
	}

	public JSONWrapper(string json){
		this.data = MiniJSON.jsonDecode(json) as IDictionary;
		// A failed decode discards any partial result, which leaves the wrapper invalid.
		data = MiniJSON.lastDecodeSuccessful() ? data:null;
	}

	public static void AddFactory(string key, GetDefaultEntity factory){
		factories.Add(key, factory);
	}

	#region Utility Function
	public bool IsValid(){
		return data != null;
	}
	#endregion 

	#region Put Functions
	public void Put(string name, float target){
		// Overwrites an existing key or adds a new one. Values are stored as they are, for
		// MiniJSON to encode later.
		if(data.Contains(name)){
			data[name] = target;
		}else{
			data.Add(name, target);
		}
	}

	public void Put(string name, long target){
		if(data.Contains(name)){
			data[name] = target;
		}else{
			data.Add(name, target);
		}
	}

	public void Put(string name, bool target){
		if(data.Contains(name)){
			data[name] = target;
		}else{
			data.Add(name, target);
		}
	}

	public void Put(string name, int target){
		if(data.Contains(name)){
			data[name] = target;
		}else{
			data.Add(name, target);
		}
	}
	
	public void Put(string name, string target){
		// A null string is skipped, so it neither adds the key nor clears it.
		if(target == null) return;
		if(data.Contains(name)){
			data[name] = target;
		}else{
			data.Add(name, target);
		}
	}

	public void Put(string name, IJSONEncodable target){
		if(target == null) return;
		if(data.Contains(name)){
			// The entity is round-tripped through its JSON text, so the stored value is plain
			// dictionaries and lists rather than the object itself.
			data[name] = MiniJSON.jsonDecode(target.ConvertToJSON());
		}else{
			data.Add(name, MiniJSON.jsonDecode(target.ConvertToJSON()));
		}
	}

	public void Put<T>(string name, List<T> target) where T:IJSONEncodable{
		ArrayList arr = new ArrayList();
		// Each element is stored as its decoded JSON, so the list becomes an ArrayList of plain
		// values.
		target.ForEach((T obj)=>{
			arr.Add(MiniJSON.jsonDecode(obj.ConvertToJSON()));
		});
		if(data.Contains(name)){
			data[name] = arr;
		}else{
			data.Add(name, arr);
		}
	}
	#endregion

	#region Get Functions
	public bool Get(string name, ref bool target)
	{
		if(IsValid() && data.Contains(name)){
			// Parses the value's text, so a stored bool and the strings "True" or "false" both
			// work. On failure, TryParse has already set target to false.
			return bool.TryParse(data[name].ToString(), out target);
		}
		return false;
	}

	public T GetEnum<T>(string name, T defaultVal){
		// Matches enum names exactly and case-sensitively against the stored text, or against the
		// default's name when the key is missing; an unknown name returns the default.
		string valueName = GetString(name, defaultVal.ToString());
		foreach(Enum enm in Enum.GetValues(typeof(T))){
			if(enm.ToString() == valueName) return (T)Enum.Parse(typeof(T), enm.ToString());
		}
		return defaultVal;	
	}

	public bool GetBool(string name, bool defaultVal){
		bool value = defaultVal;
		// This reset is needed because a failed TryParse has already overwritten value with false.
		if(!Get(name, ref value)){value = defaultVal;}
		return value;
	}	
	
	public bool Get(string name, ref string target){
		if(IsValid() && data.Contains(name)){
			// A key that is present but holds null gives a null target and still counts as found;
			// any other value is converted to text and passed through DecodeHtmlChars.
			target = data[name] ==null? null: data[name].ToString().DecodeHtmlChars();
			return true;
		}
		return false;
	}

	public string GetString(string name, string defaultVal){
		string value = defaultVal;
		// Because a key holding JSON null counts as found, this returns null for it rather than
		// the default.
		if(!Get(name, ref value)){value = defaultVal;}
		return value;
	}

	public bool Get(string name, ref int target){
		if(IsValid() && data.Contains(name)){
			return int.TryParse(data[name].ToString(), out target);
		}
		return false;
	}

	public int GetInt(string name, int defaultVal){
		int value = defaultVal;
		// This reset is needed because a failed TryParse has already set value to 0.
		if(!Get(name, ref value)) {value = defaultVal;}
		return value;
	}
	
	public bool Get(string name, ref long target){
		if(IsValid() && data.Contains(name)){
			return long.TryParse(data[name].ToString(), out target);
		}
		return false;
	}

	public long GetLong(string name, long defaultVal){
		long value = defaultVal;
		if(!Get(name, ref value)){value = defaultVal;}
		return value;
	}

	public bool Get(string name, ref double target){
		if(IsValid() && data.Contains(name)){
			return double.TryParse(data[name].ToString(), out target);
		}
		return false;
	}

	public bool Get(string name, ref float target){
		if(IsValid() && data.Contains(name)){
			// Parses with the current culture, unlike the generic Get<T>, which uses the invariant
			// culture.
			return float.TryParse(data[name].ToString(), out target);
		}
		return false;
	}

	public float GetFloat(string name, float defaultVal){
		float value = defaultVal;
		if(!Get(name, ref value)){value = defaultVal;}
		return value;
	}

	public bool Get(string name, ref List<JSONWrapper> target){
		if(IsValid() && data.Contains(name)){
			// Throws InvalidCastException when the value is not an array. Elements that are not
			// objects become wrappers with null data, which report themselves invalid.
			ArrayList arr = (ArrayList)data[name];
			target = new List<JSONWrapper>();
			for(int i = 0; i < arr.Count; i++){
				target.Add(new JSONWrapper(arr[i] as IDictionary));
			}
			return true;
		}
		return false;
	}

	public bool Get(string name, ref List<string> target){
		if(IsValid() && data.Contains(name)){
			ArrayList arr = (ArrayList)data[name];
			target = new List<string>();
			for(int i = 0; i < arr.Count; i++){
				// Each element is cast directly, so an element that is not a string throws.
				target.Add((string)arr[i]);
			}
			return true;
		}
		return false;
	}

	public bool Get(string name, ref List<int> target){
		if(IsValid() && data.Contains(name)){
			ArrayList arr = (ArrayList)data[name];
			target = new List<int>();
			for(int i = 0; i < arr.Count; i++){
				// Unlike the single-value getters, a bad element here throws FormatException
				// instead of returning false.
				target.Add( int.Parse(arr[i].ToString()));
			}
			return true;
		}
		return false;
	}

	public bool Get(string name, ref List<float> target){
		if(IsValid() && data.Contains(name)){
			ArrayList arr = (ArrayList)data[name];
			target = new List<float>();
			for(int i = 0; i < arr.Count; i++){
				target.Add( float.Parse(arr[i].ToString()));
			}
			return true;
		}
		return false;
	}

	public bool Get(string name, ref JSONWrapper target){
		if(IsValid() && data.Contains(name)){
			// A value that is not an object still returns true, but the wrapper it gives has null
			// data.
			target = new JSONWrapper(data[name] as IDictionary);
			return true;
		}
		return false;
	}
	

	/// <summary>
	/// Chooses a path by T. Entity types are filled from the nested object, and one is created when
	/// target is null, even through a non-public constructor. Strings reuse the string getter.
	/// Anything else is converted through its invariant-culture text; for example, a stored 2.5
	/// read as float gives 2.5 whatever the device locale.
	/// </summary>
	public bool Get<T>(string name, ref T target){
		JSONWrapper encoded = null;
		if(typeof(IJSONEntity).IsAssignableFrom(typeof(T))){
			if(Get(name, ref encoded)){
				if(target == null) target = (T)Activator.CreateInstance(typeof(T), true);
				((IJSONEntity)target).PopulateFromJSON(encoded);
				return true;
			}
		}else if(typeof(T) == typeof(string)){
			string text = null;
			if(Get(name, ref text)){
				target = (T)(object)text;
				return true;
			}
		}else if(IsValid() && data.Contains(name) && data[name] != null){
			try{
				target = (T)Convert.ChangeType(Convert.ToString(data[name], System.Globalization.CultureInfo.InvariantCulture), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
				return true;
			}catch(FormatException){}
		}
		return false;
	}
	
	public bool Get<T>(string name, ref List<T> target) where T:IJSONEntity, new(){
		if(IsValid() && data.Contains(name)){
			List<JSONWrapper> list = new List<JSONWrapper>();
			
			if(Get(name, ref list)){

				for(int i = 0; i<list.Count; i++){
					T newT = new T();
					newT.PopulateFromJSON(list[i]);
					// Appends to the caller's list rather than replacing it, so target must
					// already exist.
					target.Add(newT);
				}
				
				return true;
			}
		}
		return false;
	}

	public IJSONEntity[] Get(string name, Type t){
		if(IsValid() && data.Contains(name)){
			
			List<JSONWrapper> list = new List<JSONWrapper>();
			if(Get(name, ref list)){
				
				int n = list.Count;
				// The as-cast relies on array covariance, so it gives null when t is a value type
				// or does not implement IJSONEntity.
				IJSONEntity[] targ = Array.CreateInstance(t,n) as IJSONEntity[];
								
				for(int i = 0; i < n; i++){ 
					targ[i] = Activator.CreateInstance(t) as IJSONEntity;
					targ[i].PopulateFromJSON(list[i]);
				}
				
				return targ;
			}
		}
		return null;
	}

	public bool Get(string name, ref IJSONEntity[] target){
		if(IsValid() && data.Contains(name)){
			
			List<JSONWrapper> list = new List<JSONWrapper>();
			if(Get(name, ref list)){
				
				int n = list.Count;
				// The existing elements are filled in place only when the lengths match; otherwise
				// nothing changes and the method returns false.
				if(n == target.Length){
					
					for(int i = 0; i < n; i++){ 
						target[i].PopulateFromJSON(list[i]);
					}
					return true;
				}
			}
		}
		return false;
	}

	public bool Get<T>(string name, ref T[] target) where T:IJSONEntity, new(){
		if(IsValid() && data.Contains(name)){
			
			List<JSONWrapper> list = new List<JSONWrapper>();
			if(Get(name, ref list)){
				
				if(list.Count == target.Length){
					for(int i = 0; i < list.Count; i++){ 
						T t = target[i];
						// A null slot is replaced with a new T before it is filled, so an array of
						// nulls of the right length can be populated.
						if(t == null) target[i] = t = new T();
						t.PopulateFromJSON(list[i]);
					}
					return true;
				}
			}
		}
		return false;
	}

	private IDictionary GetObject(string key){
		if(IsValid() && data.Contains(key))
			return (IDictionary)data[key];
		return null;
	}

	private ArrayList GetList(string key){
		if(IsValid() && data.Contains(key))
			return (ArrayList)data[key];
		return null;
	}

	private string GetCustomType(IDictionary obj){
		return obj.Contains("__type")?(string)obj["__type"]:null;
	}

	public T Get<T>(string name, Dictionary<string, GetDefaultEntity> factories) where T:IJSONEntity{
		if(IsValid() && data.Contains(name)){
			IDictionary obj = GetObject(name);
			if(obj == null) return default(T);
			return ToCustomType<T>(obj, factories);
		}
		return default(T);
	}

	private T ToCustomType<T>(IDictionary obj, Dictionary<string, GetDefaultEntity> factories) where T:IJSONEntity{
		// A type name with no registered factory yields default(T).
		string type = GetCustomType(obj) ?? string.Empty;
		GetDefaultEntity factory = factories.ContainsKey(type) ? factories[type] : null;
		if(factory == null) return default(T);
		
		IJSONEntity result = factory();
		
		result.PopulateFromJSON(new JSONWrapper(obj));
		// This cast throws if the factory's entity is not a T.
		return (T)result;
	}

	public List<T> GetList<T>(string name, Dictionary<string, GetDefaultEntity> factories) where T:IJSONEntity{
		if(IsValid() && data.Contains(name)){
			ArrayList arr = GetList(name);
			if(arr == null) return null;
			List<T> result = new List<T>();
			for(int i = 0; i < arr.Count; i++){
				// Each element is cast to IDictionary, so an element that is not an object throws.
				T entity = ToCustomType<T>((IDictionary)arr[i], factories);
				// Entries that resolve to null are dropped, so the result can be shorter than the
				// array.
				if(entity!=null) result.Add(entity);
			}
			return result;
		}
		return null;
	}
	#endregion

	#region Utility Overrides
	public override string ToString ()
	{
		// Encodes the whole data dictionary back to JSON text, which ConvertToJSON also returns.
		return MiniJSON.jsonEncode(data);
	}
	
	public static string JSONEncode(string target){
		return MiniJSON.jsonEncode(target);
	}

	public string ConvertToJSON()
	{
		return ToString();
	}

	public void PopulateFromJSON(JSONWrapper json)
	{
		// Shares the other wrapper's dictionary instead of copying it, so later Puts through
		// either wrapper are visible to both.
		this.data = json.data;
	}

	/// <summary>
	/// Lets a JSON string be used wherever a wrapper is expected, decoding it on each conversion.
	/// </summary>
	public static implicit operator JSONWrapper(string json){
		return new JSONWrapper(json);
	}
	#endregion

}
