/*
 * Keeps a value of type T only as its string form XORed with a random per-instance key, and turns
 * it back into T on each read. Writes go through Value, which raises OnValueChange with the old
 * and new value once something has been stored, or through SetValueWithoutEvent, which never
 * raises it. Setting canChange_ to false makes both writes return without storing anything.
 */
using UnityEngine;
using System.Text;


public class PropertyCrypt<T> 
{
	public delegate void ValueChangeDelegate(PropertyCrypt<T> sender, T oldValue, T newValue);
	public ValueChangeDelegate OnValueChange = null;
	
	/// <summary>
	/// Empty means nothing is stored yet. While it is empty, decode returns a default text and the
	/// next Value write raises no event.
	/// </summary>
	private string cryptData_ = string.Empty;
	private string cryptKey = string.Empty;
	
	public bool canChange_ = true;
		
	public PropertyCrypt()
	{
		GenRandomKey();
	}
	
	public PropertyCrypt(T initValue)
	{
		GenRandomKey();
		this.Value = initValue;
	}
	
	public const string AllKey = "abcdefghijklmnopqrstuvwxyz";
	
	private void GenRandomKey()
	{
		for(int i=0; i<8; i++)
		{
			// Unity's integer Random.Range leaves out its upper bound, so each of the eight key
			// characters gets a code from 65 to 90.
			char randomChar = (char)Random.Range(65, 91);
			cryptKey += randomChar;
		}
	}
	
	public T Value
	{
		get { return getT(); }
		set 
		{
			if(!canChange_)
				return;
			
			if (this.cryptData_ == string.Empty)
			{
				this.cryptData_ = this.encode(value.ToString());
			}
			else
			{
				// The old value has to be decoded before the overwrite, because afterwards only
				// the new value can be read back.
				T oldValue = this.getT();
				this.cryptData_ = this.encode(value.ToString());
				
				if(OnValueChange != null)
				{
					OnValueChange(this, oldValue, value);
				}
			}
		}
	}
	
	public void SetValueWithoutEvent(T v)
	{
		if(!canChange_)
			return;
		
		this.cryptData_ = this.encode(v.ToString());
	}
		
	private T getT()
	{
		System.Type t = typeof(T);
		if (t == typeof(int))
		{
			return (T)System.Convert.ChangeType(System.Convert.ToInt32(this.decode()), typeof(T));
		} 
		else if (t == typeof(float))
		{
			return (T) System.Convert.ChangeType(System.Convert.ToSingle(this.decode()), typeof(T));
		}
		else
		{
			return (T)System.Convert.ChangeType(this.decode(), typeof(T));
		}
	}
	
	private string encode(string origin)
	{
		return this.EncryptOrDecrypt(origin, this.cryptKey);
	}
	
	private string decode()
	{
		if (cryptData_ == string.Empty)
		{
			if ((typeof(T) == typeof(int)) || (typeof(T) == typeof(float)))
			{
				return "0";
			}
			else if (typeof(T) == typeof(bool))
			{
				return "false";
			}
			else
			{
				return string.Empty;
			}
		}
		
		return this.EncryptOrDecrypt(this.cryptData_, this.cryptKey);
	}
	
	private string EncryptOrDecrypt(string text, string key)
	{
		StringBuilder replystr = new StringBuilder();
		for(int i=0; i<text.Length; i++)
		{
			char c = text[i];
			uint d = (uint)c;
			int keyIndex = i % key.Length;
			char k = key[keyIndex];
			uint u = (uint)k;
			// XOR with the same key undoes itself, so this one routine both encodes and decodes.
			// For example, code 49 XOR key code 65 gives 112, and 112 XOR 65 gives 49 again.
			uint v = d ^ u;
			char cc = (char)v;
			replystr.Append(cc);
		}

		return replystr.ToString();
	}
}
