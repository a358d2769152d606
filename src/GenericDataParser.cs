/*
 * Splits frames out of a server byte stream and decodes them. S2C_Command finds where a frame
 * starts and reads its 19-byte header into the static headerHexStr table. It takes the frame size
 * and command number from that table and removes the frame from the caller's buffer. mCommandTable
 * maps the command number to an ordered list of field types, and ParseData runs one reader per
 * type while a shared position moves through the payload. The result Hashtable holds the command
 * number under key 0 and the fields under keys 1..n in table order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GenericDataParser : IServerDataParser
{
    /// <summary>
    /// Field kinds a payload can hold. mCommandTable stores them as values, and ParseData switches
    /// on them to choose a reader and how many bytes it uses.
    /// </summary>
    public enum dataTypeSequence
    {
	    IntType = 0,
	    StringType = 1,
	    DoubleType = 2,
	    ArrayType = 3,
	    IntArrayType = 4,
	    ByteArrayType = 5,
	    DoubleArrayType = 6,
        ByteType = 7
    }
	/// <summary>
	/// Decoded header of the last frame. It is static, so every instance shares it and each
	/// Set_Header call overwrites it. GF is stored as a hex string, the other set fields as ints,
	/// and count is never written after startup.
	/// </summary>
	protected static Hashtable headerHexStr = new Hashtable{
		{ConnectorEnums.eHeaher.GF         ,0},
		{ConnectorEnums.eHeaher.ver        ,0},
		{ConnectorEnums.eHeaher.CRC        ,0},
		{ConnectorEnums.eHeaher.SN  ,0},
		{ConnectorEnums.eHeaher.size_DATA  ,0},
		{ConnectorEnums.eHeaher.CMD_num    ,0},
		{ConnectorEnums.eHeaher.count      ,0}
	};

    /// <summary>
    /// Offsets of frame markers found by the latest Set_GF_StartIndex call. S2C_Command uses only
    /// the first.
    /// </summary>
    List<int> GF_startIndex = new List<int>();

    /// <summary>
    /// Command number to field layout. List order fixes both the byte order in which fields are
    /// read and their result keys, so inserting a type in the middle shifts every later key. An
    /// empty list gives a result with only key 0.
    /// </summary>
    protected Dictionary<int, ArrayList> mCommandTable = new Dictionary<int, ArrayList>
    {
        { 1000, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } },
        { 1001, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType } }, // unlock
        { 1002, new ArrayList { GenericDataParser.dataTypeSequence.IntType } }, // getTime
        { 1003, new ArrayList { GenericDataParser.dataTypeSequence.IntType } }, // countdown add
        { 1004, new ArrayList { GenericDataParser.dataTypeSequence.IntType } }, // countdown end
        { 1005, new ArrayList { GenericDataParser.dataTypeSequence.IntType,             // max
                                    GenericDataParser.dataTypeSequence.StringType,
                                    GenericDataParser.dataTypeSequence.IntType,
                                    GenericDataParser.dataTypeSequence.StringType,
                                    GenericDataParser.dataTypeSequence.ByteType }
        }, // listOK
        { 1006, new ArrayList {} }, // ClearGame
        { 1007, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } },
        { 1008, new ArrayList { GenericDataParser.dataTypeSequence.IntType,                 // t
                                    GenericDataParser.dataTypeSequence.ByteType,            // code
                                    GenericDataParser.dataTypeSequence.IntArrayType,        // data1
                                    GenericDataParser.dataTypeSequence.IntArrayType,        // data2
                                    GenericDataParser.dataTypeSequence.ArrayType }          // msg
        },
        { 1009, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, } },

        // static: 喇叭介面
        { 1010, new ArrayList { GenericDataParser.dataTypeSequence.IntType,   // t
                                    GenericDataParser.dataTypeSequence.IntType,         // x
                                    GenericDataParser.dataTypeSequence.IntType,         // y
                                    GenericDataParser.dataTypeSequence.ByteType,        // dir
                                    GenericDataParser.dataTypeSequence.StringType,      // msg
                                    GenericDataParser.dataTypeSequence.IntType,         // 持續秒數
                                    }
        },

        // NPC 浮水印
        { 1011, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } },

        { 1012, new ArrayList { GenericDataParser.dataTypeSequence.StringType } },  //NPC
        { 1013, new ArrayList { GenericDataParser.dataTypeSequence.StringType,      // invoice_title
                                    GenericDataParser.dataTypeSequence.StringType,          // sn
                                    GenericDataParser.dataTypeSequence.StringType,          // template_id
                                    GenericDataParser.dataTypeSequence.ByteType,            // conceal_flag
                                    GenericDataParser.dataTypeSequence.ByteType,            // print_flag
                                    GenericDataParser.dataTypeSequence.ByteType,            // upload_flag
                                    GenericDataParser.dataTypeSequence.StringType,          // name
                                    GenericDataParser.dataTypeSequence.StringType,          // address
                                    GenericDataParser.dataTypeSequence.StringType,          // phone
                                    GenericDataParser.dataTypeSequence.StringType,          // invoice_declaration
                                    GenericDataParser.dataTypeSequence.ByteType,            // size
                                    GenericDataParser.dataTypeSequence.IntType              // status
                                    }
        },  // 電子發票
        { 1014, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.IntType } },  // 紅利積點
        { 1015, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType } },  // 紅利積點
        { 1016, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } },  // 紅利積點
        { 1017, new ArrayList { GenericDataParser.dataTypeSequence.StringType,  //guid
                                    GenericDataParser.dataTypeSequence.StringType,      //token
                                    GenericDataParser.dataTypeSequence.StringType       //fingerprint
                                    }
        },  // 撲克牌設定GUIID
        { 1018, new ArrayList {} },  // add check token
        { 1019, new ArrayList { GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType } },  // 紅利積點
        { 1020, new ArrayList {} },  // 載入登出按鈕
        { 1021, new ArrayList { GenericDataParser.dataTypeSequence.StringType,      // EventId
                                    GenericDataParser.dataTypeSequence.DoubleType,          // Price
                                    GenericDataParser.dataTypeSequence.IntType,             // Currency
                                    GenericDataParser.dataTypeSequence.DoubleType           // RealMoney
                                    }
        },  // 開始內購
        { 1022, new ArrayList { GenericDataParser.dataTypeSequence.StringType,      // EventId
                                    GenericDataParser.dataTypeSequence.IntType,             // Amount
                                    GenericDataParser.dataTypeSequence.StringType           // Receipt
                                    }
        },  // 開始內購
        { 1023, new ArrayList { GenericDataParser.dataTypeSequence.IntType,         // category
                                    GenericDataParser.dataTypeSequence.IntType,             // createType
                                    GenericDataParser.dataTypeSequence.IntType              // getType
                                    }
        },  // 開始內購
        { 1024, new ArrayList {
                    GenericDataParser.dataTypeSequence.IntType,         // code
                    GenericDataParser.dataTypeSequence.IntType,         // 一般功能: 不附檔
                    GenericDataParser.dataTypeSequence.IntType,         // 上傳錄影: 錄影存檔檔名
                    GenericDataParser.dataTypeSequence.IntType,         // 上傳錄影: 遊戲代號
                    GenericDataParser.dataTypeSequence.StringType       // 上傳錄影: 遊戲的Log
                     }
        },  //紀錄關閉cilent
        { 1025, new ArrayList { GenericDataParser.dataTypeSequence.StringType } },  //snCheckfail
        { 1026, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.ArrayType } },  //JsonData
        { 1027, new ArrayList { GenericDataParser.dataTypeSequence.IntType,                 // FacebookShare.execType
                                GenericDataParser.dataTypeSequence.StringType,              // FacebookShare.contentTitle
                                GenericDataParser.dataTypeSequence.StringType,              // FacebookShare.contentDescription
                                GenericDataParser.dataTypeSequence.DoubleType,              // FacebookShare.score
                                GenericDataParser.dataTypeSequence.StringType               // FacebookShare.imageUrl
                              }
        },
        { 1028, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType } },  //紀錄關閉cilent
        { 1029, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType } },  //紀錄關閉cilent
        { 1037, new ArrayList { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType , GenericDataParser.dataTypeSequence.StringType } },  //snCheckfail

        // NMS
        { 1051, new ArrayList { GenericDataParser.dataTypeSequence.StringType } },

        // CGL0074 - 設定寬螢幕(18:6)拉霸各Bar與桌面底色為不同顏色
        { 1057, new ArrayList { GenericDataParser.dataTypeSequence.IntType } },

        { 1063, new ArrayList {
                    GenericDataParser.dataTypeSequence.IntType,         // 歷程類型: 伺服器->1; 玩家->2
                    GenericDataParser.dataTypeSequence.IntType,         // 歷程小類 ex: 伺服器補分->3; 玩家儲值->1; 玩家購遊戲卡->9; 玩家兌換->10
                    GenericDataParser.dataTypeSequence.IntType,         // 兌奧幣額度
                     }
        },  //紀錄關閉cilent

        { 1065, new ArrayList {
                    GenericDataParser.dataTypeSequence.IntType,         // 1:掛載  0:卸載
                    GenericDataParser.dataTypeSequence.StringType       // 遊戲List
                     }
        },  //掛載與移除 代幣筒遊戲

        { 1064, new ArrayList {
                    GenericDataParser.dataTypeSequence.StringType,         // 序號
                    GenericDataParser.dataTypeSequence.IntType,            // 類型 1: 現金購買 2: 免費
                    GenericDataParser.dataTypeSequence.StringType          // 發放遊戲token
                     }
        }, //CGL0101 - K6K7揽充券购买机制

    };


	/// <summary>
	/// Replaces the whole layout table. Parses after this call see only the new entries.
	/// </summary>
	public void setCommandTable( Dictionary<int, ArrayList> _mCommandTable){
		mCommandTable = _mCommandTable;
	}

	/// <summary>
	/// Returns null in two different states: the frame is incomplete and Package is left untouched,
	/// or the command is unknown and the frame has already been removed.
	/// </summary>
	public Hashtable S2C_Command( List<Byte> Package )
	{
        // Nineteen bytes is the fixed header length read by Set_Header.
        if (Package.Count < 19)
            return null;

        byte[] bytesRead = Package.ToArray();
        // Markers are searched only at multiples of 32. When none is found, the frame is taken to
        // start at offset 0.
        Set_GF_StartIndex( bytesRead, bytesRead.Length );

        int start_index = 0;
        if (GF_startIndex.Count > 0)
        {
            start_index = GF_startIndex[0];
        }
        // The header must fit completely after the chosen start before any field is read from it.
        if (bytesRead.Length < start_index + 19)
        {
            return null;
        }
        Set_Header( bytesRead, start_index );

		// size_DATA counts the whole frame, header included, measured from start_index. For
		// example, size_DATA 27 means 19 header bytes plus 8 payload bytes, such as the two ints
		// of command 1001.
		if( start_index + (int)headerHexStr[ConnectorEnums.eHeaher.size_DATA] > Package.Count ){
			return null;
		}
		
		// byteArray holds the whole frame, header first, so payload offsets below start at 19
		// rather than 0.
		byte[] byteArray = new byte[ (int)headerHexStr[ConnectorEnums.eHeaher.size_DATA] ];
		Package.CopyTo(start_index, byteArray, 0, (int)headerHexStr[ConnectorEnums.eHeaher.size_DATA] );

        // Removes any bytes before the marker as well as the frame itself, so the next call starts
        // at the following data. This runs before the command lookup and before any reader can
        // throw.
        Package.RemoveRange(0, start_index + (int)headerHexStr[ConnectorEnums.eHeaher.size_DATA]);

        int cmmd_num = (int)headerHexStr[ConnectorEnums.eHeaher.CMD_num];
        Debuger.Log(" 收到的  cmmd_num  :" + cmmd_num );
		// Skips the 19 header bytes that were copied along with the payload.
		int pos = 19;
        Hashtable retData = new Hashtable();

        if (!mCommandTable.ContainsKey(cmmd_num))
        {
            return null;
        }

        ArrayList list = mCommandTable[cmmd_num];
        // Key 0 is the command number; fields take keys 1 upward.
        retData[0] = cmmd_num;
        for (int j = 0; j < list.Count; j++)
        {
            // pos is shared by reference, so each reader starts where the previous one stopped.
            // The entry order in the table therefore has to match the byte layout exactly.
            ParseData(byteArray, (dataTypeSequence)list[j], ref pos, j + 1, ref retData);
        }

      return retData;
		
	}


    /// <summary>
    /// Stores one decoded field under hashKey and moves ptr past it. An unlisted type is only
    /// logged, so ptr does not move.
    /// </summary>
    void ParseData(byte[] byteArray, dataTypeSequence type, ref int ptr, int hashKey, ref Hashtable retData)
	{
		switch (type)
		{
			case dataTypeSequence.IntType:
				retData[hashKey] = Get_HexByte2Int( byteArray, ref ptr);
				break;
			case dataTypeSequence.StringType:
				retData[hashKey] = S2C_String( byteArray, ref ptr );
				break;
			case dataTypeSequence.DoubleType:
				retData[hashKey] = S2C_Double( byteArray, ref ptr );
				break;
			case dataTypeSequence.ArrayType:
				retData[hashKey] = GetCharArray( byteArray, ref ptr, -1);
				break;
            case dataTypeSequence.IntArrayType:
                retData[hashKey] = GetIntArray(byteArray, ref ptr);
				break;
			case dataTypeSequence.DoubleArrayType:
                retData[hashKey] = GetDoubleArray( byteArray, ref ptr , 4);
				break;
			case dataTypeSequence.ByteArrayType:
                retData[hashKey] = GetByteArray(byteArray, ref ptr, 4);
				break;
            case dataTypeSequence.ByteType:
                 retData[hashKey] = GetByte(byteArray, ref ptr, 4);
                break;
            default:
				Debuger.Log("unknow data type="+type);
				break;
		}
	}

	/// <summary>
	/// Reads byte_len bytes as a little-endian value whatever the machine's byte order. Example at
	/// ptr with bytes 01 02 00 00: the loop builds "00000201", which gives 513.
	/// </summary>
	int Get_HexByte2Int( byte[] bytesRead , ref int ptr, int byte_len = 4)
	{
		string strr=string.Empty;
        int resultIndex;

        if ((ptr + byte_len - 1) >= 0)
        {
            resultIndex = ptr + byte_len - 1;
        }
        else
        {
            Debuger.Log("ptr小於零");
            resultIndex = 19;
        }

		// Walks from the highest byte down to ptr, so the most significant byte comes first in the
		// hex string.
		for(int i=resultIndex; i > ptr - 1 ; i--)
		{
			strr += BitConverter.ToString(bytesRead, i ,1);
		}

		ptr = ptr + byte_len ;
		// In base 16, Convert.ToInt32 treats a full eight-digit string as two's complement, so FF
		// FF FF FF gives -1.
		return Convert.ToInt32(strr,16);
	}

    /// <summary>
    /// A 4-byte little-endian length comes first, followed by that many bytes of text. A length of
    /// 0 gives an empty string.
    /// </summary>
    string S2C_String(byte[] bytesRead, ref int ptr)
    {

		int byte_max_len = Get_HexByte2Int( bytesRead , ref ptr  );

		// Decoded with the code page held by ServerModel.inst, so that setting must match the
		// server's text encoding.
		string strr=Encoding.GetEncoding(ServerModel.inst.codepage).GetString(bytesRead, ptr , byte_max_len );
		ptr = ptr + byte_max_len  ;
		
        return strr;
		

	}
	/// <summary>
	/// Eight bytes in the machine's byte order.
	/// </summary>
	double S2C_Double( byte[] bytesRead , ref int ptr )
	{
        double result = BitConverter.ToDouble(bytesRead, ptr);
		ptr = ptr + 8;
        return result;

	}
	
	/// <summary>
	/// The count prefix is read with BitConverter, which uses the machine's byte order. Each
	/// element is one byte widened to an int in the range 0 to 255.
	/// </summary>
	int[] GetCharArray( byte[] bytesRead , ref int ptr , int cmmd_num= -1)
	{

		int byte_max_len = BitConverter.ToInt32(bytesRead, ptr);
        int total_length = byte_max_len;

		ptr=ptr+4;
		// Throws before allocation if the count would run past the frame. The exception leaves
		// S2C_Command after Package has already been trimmed.
		CheckArrayCount(bytesRead, ptr, total_length, 1);
		int[] resuit=new int[total_length];
		for(int i= 0; i < total_length ; i++){
			resuit[i]=Get_HexByte2Int(bytesRead , ref ptr,1);
		}
		
        return resuit;

	}

    /// <summary>
    /// The prefix gives a byte length, not an element count. A prefix of 12 yields 3 ints and uses
    /// 12 bytes. A prefix of 10 yields 2 ints, and the leftover 2 bytes are not skipped.
    /// </summary>
    int[] GetIntArray( byte[] bytesRead , ref int ptr)
    { 

        int byte_max_len = BitConverter.ToInt32(bytesRead, ptr);
	 	int total_length=byte_max_len / 4;
		ptr=ptr+4;
        CheckArrayCount(bytesRead, ptr, total_length, 4);
        int[] resuit = new int[total_length];
		for(int i= 0; i < total_length ; i++)
        {
            resuit[i] = BitConverter.ToInt32(bytesRead, ptr);
            ptr = ptr + 4;
		}
		return resuit;
		
	}

    /// <summary>
    /// The prefix is read as a 16-bit value and then divided by 4 to get the element count, while
    /// ptr still skips the 4-byte prefix field.
    /// </summary>
    double[] GetDoubleArray(byte[] bytesRead, ref int ptr, int byte_len = 4)
    {
        int byte_max_len = BitConverter.ToInt16(bytesRead, ptr);
        int total_length = byte_max_len / 4;
        ptr = ptr + 4;
        CheckArrayCount(bytesRead, ptr, total_length, 4);
        double[] resuit = new double[total_length];
        for (int i = 0; i < total_length; i++)
        {
            resuit[i] = BitConverter.ToDouble(bytesRead, ptr);
            ptr = ptr + 4;
        }
        return resuit;

    }

	/// <summary>
	/// Same layout as GetCharArray: a 4-byte count followed by one byte per element.
	/// </summary>
	int[] GetByteArray( byte[] bytesRead , ref int ptr, int byte_len = 4)
	{

        int byte_max_len = BitConverter.ToInt32(bytesRead, ptr);
		int total_length=byte_max_len;
		ptr=ptr+4;
        CheckArrayCount(bytesRead, ptr, total_length, 1);
        int[] resuit = new int[total_length];
		for(int i= 0; i < total_length ; i++){
			resuit[i]=Get_HexByte2Int(bytesRead , ref ptr,1);
		}
		return resuit;
		
	}
	
	/// <summary>
	/// Rejects a count that does not fit in the bytes left after ptr.
	/// </summary>
	private static void CheckArrayCount(byte[] bytesRead, int ptr, int count, int elementSize)
	{
		// Division avoids the overflow that count times elementSize could cause. Example: length
		// 30, ptr 22 and elementSize 4 leave 8 bytes, so at most 2 elements are allowed.
		if (count < 0 || ptr < 0 || ptr > bytesRead.Length || count > (bytesRead.Length - ptr) / elementSize)
		{
			throw new ArgumentOutOfRangeException("count");
		}
	}

	/// <summary>
	/// Reads a single unsigned byte as 0 to 255 and advances by one, whatever byte_len is.
	/// </summary>
	int GetByte( byte[] bytesRead , ref int ptr, int byte_len = 4)
	{

		string strr=string.Empty;
        strr = BitConverter.ToString(bytesRead, ptr, 1);
        int resuit = Convert.ToInt32(strr, 16);
		ptr = ptr + 1;
		return resuit;
		
	}
    
	/// <summary>
	/// Rebuilds GF_startIndex from scratch on each call.
	/// </summary>
	void Set_GF_StartIndex( byte[] bytesRead, int byte_len)
	{
        GF_startIndex.Clear();
        // Only whole 32-byte blocks are scanned. A 40-byte buffer checks offset 0 only, and a
        // buffer under 32 bytes checks nothing.
        int total_length = byte_len / 32;

        int current_ptr = 0;
		for( int i=0; i < total_length ; i++)
		{
            current_ptr = i * 32;
            // BitConverter.ToString prints bytes as dash-separated hex, so this matches the two
            // bytes 0x47 0x46 at the block start.
            if ("47-46" == BitConverter.ToString(bytesRead, current_ptr, 2) )
            {
                GF_startIndex.Add(current_ptr);
            }
		}		
	}

    /// <summary>
    /// Header layout from start_index: GF at bytes 0–1, ver at 2, CRC at 3–6, SN at 7–10, size_DATA
    /// at 11–14 and CMD_num at 15–18, 19 bytes in total.
    /// </summary>
    void Set_Header(byte[] bytesRead, int start_index)
	{
		int pre= start_index;
		
		headerHexStr[ConnectorEnums.eHeaher.GF]			    = BitConverter.ToString(bytesRead ,pre ,2);		pre=pre+2;
		headerHexStr[ConnectorEnums.eHeaher.ver]		    = Convert.ToInt32( bytesRead[pre] ); 						pre++;
		headerHexStr[ConnectorEnums.eHeaher.CRC]		    = BitConverter.ToInt32( bytesRead ,pre ); 					pre=pre+4;
		headerHexStr[ConnectorEnums.eHeaher.SN]				= BitConverter.ToInt32( bytesRead ,pre );					pre=pre+4;
		// S2C_Command reads these last two fields straight back from the shared table to size and
		// route the frame.
		headerHexStr[ConnectorEnums.eHeaher.size_DATA]		= BitConverter.ToInt32( bytesRead ,pre );					pre=pre+4;
		headerHexStr[ConnectorEnums.eHeaher.CMD_num]		= BitConverter.ToInt32( bytesRead ,pre );      			    pre=pre+4;

	}

	public void InitComponent()
	{

	}
}
