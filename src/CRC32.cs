/// <summary>
/// CRC-32 of the record files (System.IO.Hashing): Reset, then Crc over the data, then Value.
/// </summary>
public class CRC32
{
	private static readonly CRC32 instance_ = new CRC32();
	private readonly System.IO.Hashing.Crc32 crc_ = new System.IO.Hashing.Crc32();

	public static CRC32 GetInstance()
	{
		return instance_;
	}

	public void Reset()
	{
		crc_.Reset();
	}

	public void Crc(byte[] data)
	{
		crc_.Append(data);
	}

	public long Value
	{
		get { return crc_.GetCurrentHashAsUInt32(); }
	}
}
