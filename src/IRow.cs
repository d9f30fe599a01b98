/*
 * Holds one table row as a list of values aligned by position with the owning table's columns and
 * types arrays. Query and Contains look columns up by name. Set fills a slot, coercing an LPCValue
 * to int or string according to the column type. RestoreFromBuffer2 reads the row back from packed
 * bytes, and SaveToBuffer writes it out the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class IRow
{
    /// <summary>
    /// The owning table. Its columns and types arrays define what each rowData index means.
    /// </summary>
    GameConfigBase instance;
    /// <summary>
    /// One entry per column index. It grows on demand through Set, so slots not yet written hold
    /// null.
    /// </summary>
    public List<object> rowData = new List<object>();

    public IRow(GameConfigBase instance)
    {
        this.instance = instance;
    }

    /// <summary>
    /// Finds the column's index by name and casts that slot to T. An unknown name gives default(T).
    /// The cast unboxes int columns, so T must be exactly int for them and string for the others.
    /// </summary>
    public T Query<T>(string column){
        string[] columns = instance.columns;
        for (int i = 0; i < columns.Length; ++i) {
			if (columns[i] == column) {
				return (T)rowData [i];
			}
        }
        return default(T);
    }

    /// <summary>
    /// Reports whether the owning table defines the column. It does not check whether this row has
    /// a value stored for it.
    /// </summary>
    public bool Contains(string column) {
        foreach(string s in instance.columns){
            if (s == column) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses a conversion from the column type at index. An int column takes an int directly or
    /// parses a string: "12" stores 12, while "abc" throws inside the parse and stores 0. An int
    /// column given any other kind of value is left unchanged. Other columns store a string as it
    /// is, or else the text from LPCSaveString.SaveToString.
    /// </summary>
    public void Set(int index,LPCValue v)
    {
        string type = instance.types[index];
        if (type == "int") {
            if (v.IsInt) {
                Set(index,v.AsInt);
             } else if (v.IsString) {
                try {
                     Set(index,System.Convert.ToInt32( v.AsString));
                } catch {
                     Set(index,0);
                }
            }
        } else {
            if (v.IsString) {
                Set(index,v.AsString);
            } else {
                Set(index,LPCSaveString.SaveToString(v));
            }
        }
    }

    /// <summary>
    /// Pads rowData with nulls so that index exists. With 2 slots and index 4, num = 4 - 2 + 1 = 3,
    /// giving 5 slots before slot 4 is written.
    /// </summary>
    public void Set(int index, object v)
    {
        if (index >= rowData.Count) {
            int num = index - rowData.Count+1;
            for(int  i = 0;i < num;++i) {
                rowData.Add(null);
            }
        }
        rowData[index] = v;
    }

	/// <summary>
	/// Starts reading the row at byte 0 of buffer.
	/// </summary>
	public void RestoreFromBuffer(string[] fields, string[] types, byte[] buffer) {
		RestoreFromBuffer2 (fields, types, buffer, 0);
	}

	/// <summary>
	/// Reads values in types order. Each helper advances offset by ref, so the bytes must appear in
	/// exactly column order. An int takes a 32-bit read; any other type takes a 16-bit length
	/// followed by that many bytes of string. Slot i is filled by position.
	/// </summary>
	public void RestoreFromBuffer2(string[] fields, string[] types, byte[] buffer,int _offset) {
		int offset = _offset;
		for(int i = 0; i< types.Length;++i){
			if (types[i] == "int") {
				Set(i,LPCUtil._GET_32(buffer,ref offset));
			} else {
				int len = LPCUtil._GET_16(buffer,ref offset);
				Set(i,LPCUtil._GET_STR(buffer,ref offset,len));
			}
		}
	}

	/// <summary>
	/// One scratch buffer shared by every IRow. A single saved row must fit in its 4096 bytes.
	/// </summary>
	static byte[] mBuffer = new byte[4096];
	/// <summary>
	/// Reads each value by name through Query. Ints are written with _PAD_32 and other types with
	/// _PAD_LEN_STRING2, and each helper's returned byte count is added to offset.
	/// </summary>
	public byte[] SaveToBuffer(string[] fields, string[] types) {
		int offset = 0;
		for(int i = 0; i < types.Length;++i){
			if (types[i] == "int") {
				offset += LPCUtil._PAD_32(Query<int>(fields[i]),mBuffer,offset);
			} else {
				offset += LPCUtil._PAD_LEN_STRING2(Query<string>(fields[i]),mBuffer,offset);
			}
		}
		// Copies out only the bytes written, so the caller gets an array exactly offset long, and
		// mBuffer can be reused on the next call.
		byte[] rtn = new byte[offset];
		System.Buffer.BlockCopy(mBuffer,0,rtn,0,offset);
		return rtn;
	}
}
