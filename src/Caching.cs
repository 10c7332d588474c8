/*
 * Keys items by string in dictionaries that track either time-to-live wrappers or lock counts.
 * AbstractTTLCollection stores TTLData values. With autoExpire set, every Get and Set first sweeps
 * out expired entries. Every change calls PostUpdate, which CachedTTLCollection overrides to call
 * Save. LockBasedCache keeps an entry only while its lock count stays above zero, so each Lock or
 * GetAndLock must be paired with one Unlock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractTTLCollection<T, U> where T : class where U : TTLData<T> {
	private bool autoExpire = false;
	private Dictionary<string, U> data = new Dictionary<string, U>();
	
	public AbstractTTLCollection() {}
	
	public AbstractTTLCollection(bool autoExpire) {
		this.autoExpire = autoExpire;
	}
	
	public U Get(string key) {
		return Get(key, null);
	}
	
	/// <summary>
	/// Returns the stored item, or defaultValue when the key is absent; the default is never added
	/// to the dictionary. A found item is written back through Set, which runs PostUpdate again.
	/// With autoExpire, an expired item yields null and its key is removed.
	/// </summary>
	public U Get(string key, U defaultValue) {
		if (autoExpire) RemoveExpired();
		
		U item = defaultValue;
		if (data.ContainsKey(key)) item = data[key];
		
		if (item != null) {
			if (autoExpire && item.expired) {
				Remove(key);
				item = null;
			} else if (data.ContainsKey(key)) {
				Set(key, item);
			}
		}
		
		return item;
	}
	
	public void Remove(string key) {
		data.Remove(key);
		PostUpdate();
	}
	
	public void RemoveAll() {
		data.Clear();
		PostUpdate();
	}
	
	/// <summary>
	/// Keys are gathered first and removed afterwards, since removing from a Dictionary while
	/// enumerating it throws. Each removal calls PostUpdate, and one more call follows at the end.
	/// </summary>
	public void RemoveExpired() {
		List<string> keys = new List<string>();
		foreach (KeyValuePair<string, U> pair in data) {
			if (pair.Value.expired)
			{
				 keys.Add(pair.Key);
			}
		}
		
		keys.ForEach(obj => {Remove(obj);});
		
		PostUpdate();
	}
	
	public U Set(string key, U item) {
		if (autoExpire) RemoveExpired();
		
		if (data.ContainsKey(key)) {
			data[key] = item;
		} else {
			data.Add(key, item);
		}
		
		PostUpdate();
		
		return item;
	}
	
	protected virtual void PostUpdate() {}
}

public class CachedTTLCollection<T> : AbstractTTLCollection<T, JSONTTLData<T>> where T : class, IJSONEntity, IJSONEncodable, new() {
	private readonly string storageName;
	
	public CachedTTLCollection(string storageName) {
		this.storageName = storageName;
		Load();
	}
	
	public CachedTTLCollection(string storageName, bool autoExpire) : base(autoExpire) {
		this.storageName = storageName;
		Load();
	}
	
	protected override void PostUpdate() {
		base.PostUpdate();
		Save();
	}
	
	public void Save() {
	}
	
	public void Load() {	
		JSONWrapper json = new JSONWrapper(PlayerPrefs.GetString(storageName, "{}"));
		List<JSONTTLData<T>> dataList = new List<JSONTTLData<T>>();
		json.Get("dataList", ref dataList);
	}
}

public partial class JSONTTLData<T> : TTLData<T>, IJSONEncodable, IJSONEntity where T : IJSONEntity, IJSONEncodable, new() {
	public JSONTTLData() : this (30d) {}
	public JSONTTLData(T data) : base(data, 30d) {}
	
	/// <summary>
	/// A missing lastTime gives tick 0, the DateTime minimum; data is rebuilt as a new T and then
	/// filled from the nested "data" object.
	/// </summary>
	public void PopulateFromJSON(JSONWrapper json) {
		lastTime = new DateTime(json.GetLong("lastTime", 0));
		data = new T();
		json.Get("data", ref data);
	}
	
	public string ConvertToJSON() {
		JSONWrapper json = new JSONWrapper();
		
		json.Put("lastTime", lastTime.Ticks);
		json.Put("data", (IJSONEncodable)data);
		
		return json.ToString();
	}
}

/// <summary>
/// LockBasedCache is used to hold on to an item of type T while some locks want it. Should be used instead of caching whenever necessary.
/// </summary>
public class LockBasedCache<T> where T : class {	
	private Dictionary<string, Item<T>> data = new Dictionary<string, Item<T>>();
	
	public LockBasedCache() {}
	
	/// <summary>
	/// A new key starts at one lock. An existing key gains a lock and has its item replaced, so two
	/// Lock calls need two Unlock calls before the entry goes.
	/// </summary>
	public T Lock(string key, T item) {
		Item<T> jItem;
		if (data.TryGetValue(key, out jItem)) {
			jItem.locks ++;
			jItem.data = item;
		} else {
			data.Add(key, new Item<T>(item));
		}
		
		return item;
	}

	public void DebugToConsole() {
		foreach (KeyValuePair<string, Item<T>> keyValuePair in data) {
		}
	}
	
	/// <summary>
	/// Adds a lock only when the key exists; a missing key returns null without creating an entry,
	/// so no Unlock is owed then.
	/// </summary>
	public T GetAndLock(string key) {
		Item<T> item;
		if (data.TryGetValue(key, out item)) {
			item.locks ++;
			return item.data;
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes the entry once the count falls to zero or below; unknown keys are ignored, so extra
	/// Unlock calls do nothing.
	/// </summary>
	public void Unlock(string key) {
		Item<T> item;
		if (data.TryGetValue(key, out item)) {
			item.locks --;
			
			if (item.locks <= 0) data.Remove(key);
		}
	}
	
	private class Item<U> {
		public U data;
		public int locks = 1;
		
		public Item(U data) {
			this.data = data;
		}
	}
}

public class TTLCollection<T> : AbstractTTLCollection<T, TTLData<T>> where T : class {
	public TTLCollection() {}
	public TTLCollection(bool autoExpire) : base(autoExpire) {}
}
