using System;

// A cached value and the time it was stored; it is expired once its time to live has passed.
public class TTLData<T> {
	public T data;
	public DateTime lastTime;
	private readonly double ttlSeconds;
	
	public TTLData(T data, double ttlSeconds) {
		this.data = data;
		this.ttlSeconds = ttlSeconds;
		lastTime = DateTime.UtcNow;
	}
	
	public bool expired {
		get { return (DateTime.UtcNow - lastTime).TotalSeconds > ttlSeconds; }
	}
}
