using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using ZalneVia;
using ZalneVia.DB;
using System.Linq;

namespace BelroRo
{
	/// <summary>
	/// Base for single-table data access. It holds the table name and up to three key columns
	/// (master, detail, sub-detail), each marked numeric or text. It builds key lookups, assigns
	/// new keys and offers validation helpers. Each helper records its failure in the
	/// LastInvalidErr* properties.
	/// </summary>
	abstract class TableBase
	{
		#region Enum Declare (공통 정수형 변수)

		/// <summary>
		/// 과세구분
		/// </summary>
		public enum TaxType
		{
			FREE_TAX,               // 면세
			NORMAL_TAX,             // 과세
            ZERO_TAX,               // 영세
		}

		/// <summary>
		/// 거래처 비즈니스 모드 (매입,매출,매입매출)
		/// </summary>
		public enum BizMode
		{
			BUY,	// 매입
			SALE,	// 매출
			BOTH,	// 매입매출 겸업
		}

		/// <summary>
		/// Multi Quantity 기준 단가 Type (매입,매출,기본)
		/// </summary>
		public enum MultiPriceBaseType
		{
			BuyPrice,	// 매입
			SalePrice,	// 매출
			BasePrice,	// 기준
		}

		/// <summary>
		/// 저장실패 Error Code
		/// </summary>
		public enum InvalidErrorType
		{
			NONE,					// 에러 없음
			IS_EMPTY,				// 필수항목 EMPTY
			NOT_MODIFIED,			// 수정된 내용 없음
			NOT_UNIQ,				// 중복건 존재
			OVER_RANGE,				// 유효 범위 초과
			FORMAT_ERROR,           // 입력값 유효하지 않음
			OVER_MAXLENGTH,			// 최대 범위 초과
			SYSTEM_DATA,			// 시스템 데이터로 수정/삭제 불가
			BUSINESS_RULE_ERR,		// 업무규칙에서 벗어남(ex 월마감된 자료, 이미 국세청신고된 자료 등등)
		}

		/// <summary>
		/// 나누기1000 반올림, 절사, 버림(올림), 사사오입 타입
		/// </summary>
		public enum TaxCalculateType
		{
			NO_TAX,					// 반올림없이 출력
			INCLUDE,				// TAX 포함가로 변경
			ADD_TAX,				// TAX 합산
			ZERO_TAX,               // TAX 0
		}

		/// <summary>
		/// 데이터 저장방식에 대한 Mode
		/// </summary>
		public enum SaveMode
		{
			NONE,		// 선택없음
			ADDNEW,		// 신규등록
			EDIT,		// 수정
			COPY,         // 복사등록
			VIEW,      // OPEN 읽기전용
		}

		public enum MoveRowDirection
		{
			UP,		//위로 이동
			DOWN,	//아래로 이동
			DIRECT,	//지정한 위치로 이동
		}

		#endregion 

		#region Public Member Variable

		/// <summary>
		/// TableName stays writable, while the key fields are fixed at construction.
		/// </summary>
		public string TableName;			// 테이블명
		public readonly string KeyField;		// 마스터 키 필드명
		public readonly bool IsNumericKey;	// YES:숫자, NO:문자
		public readonly string KeyField2;	// 디테일 키 필드명
		public readonly bool IsNumericKey2;	// YES:숫자, NO:문자
		public readonly string KeyField3;	// 서브디테일 키 필드명
		public readonly bool IsNumericKey3;	// YES:숫자, NO:문자

		/// <summary>
		/// 최종발생된 유효성 Check Error Code
		/// </summary>
		public InvalidErrorType LastInvalidErrCode { get; protected set; }

		/// <summary>
		/// 최종발생된 유효성 Check Error Message
		/// </summary>
		public string LastInvalidErrMessage { get; protected set; }

		/// <summary>
		/// 최종발생된 유효성 Check Error Column Name
		/// </summary>
		public string LastInvalidErrField { get; protected set; }

		/// <summary>
		/// SaveInfo에서 유효성 체크 Skip할 컬럼 리스트
		/// </summary>
		public string[] SkipValidations { protected get; set; }

		#endregion

		#region Property

		/// <summary>
		/// Database object
		/// </summary>
		protected Database m_db { get; private set; }

		#endregion

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="_db"></param>
		/// <param name="_tableName">테이블명</param>
		/// <param name="_keyFieldName">Primary Key 필드명</param>
		/// <param name="_isNumericKeyField">Primary Key 필드가 numeric인지 여부</param>
		public TableBase(Database _db, string _tableName, string _keyFieldName, bool _isNumericKeyField)
		{
			m_db = _db;
			TableName = _tableName;
			KeyField = _keyFieldName;
			IsNumericKey = _isNumericKeyField;
			// An empty KeyField2 tells GetNewRow there is no detail key. KeyField3 is left null
			// here.
			KeyField2 = string.Empty;
			IsNumericKey2 = false;
		}

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="_db"></param>
		/// <param name="_tableName">테이블명</param>
		/// <param name="_keyFieldName">Primary Key 필드명1</param>
		/// <param name="_isNumericKeyField">Primary Key 필드가 numeric인지 여부</param>
		/// <param name="_keyFieldName2">Primary Key 필드명2</param>
		/// <param name="_isNumericKeyField2">Primary Key 필드가 numeric인지 여부</param>
		public TableBase(Database _db, string _tableName, string _keyFieldName, bool _isNumericKeyField, string _keyFieldName2, bool _isNumericKeyField2)
		{
			// KeyField3 is left null with two keys.
			m_db = _db;
			TableName = _tableName;
			KeyField = _keyFieldName;
			IsNumericKey = _isNumericKeyField;
			KeyField2 = _keyFieldName2;
			IsNumericKey2 = _isNumericKeyField2;
		}

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="_db"></param>
		/// <param name="_tableName">테이블명</param>
		/// <param name="_keyFieldName">Primary Key 필드명1</param>
		/// <param name="_isNumericKeyField">Primary Key 필드가 numeric인지 여부</param>
		/// <param name="_keyFieldName2">Primary Key 필드명2</param>
		/// <param name="_isNumericKeyField2">Primary Key 필드가 numeric인지 여부</param>
		/// <param name="_keyFieldName3">Primary Key 필드명3</param>
		/// <param name="_isNumericKeyField3">Primary Key 필드가 numeric인지 여부</param>
		public TableBase(Database _db, string _tableName, string _keyFieldName, bool _isNumericKeyField, string _keyFieldName2, bool _isNumericKeyField2, string _keyFieldName3, bool _isNumericKeyField3)
		{
			m_db = _db;
			TableName = _tableName;
			KeyField = _keyFieldName;
			IsNumericKey = _isNumericKeyField;
			KeyField2 = _keyFieldName2;
			IsNumericKey2 = _isNumericKeyField2;
			KeyField3 = _keyFieldName3;
			IsNumericKey3 = _isNumericKeyField3;
		}

		/// <summary>
		/// DataRow에 해당 필드가 추가 또는 변경되었는지 여부
		/// </summary>
		/// <param name="_dtRow"></param>
		/// <param name="_field"></param>
		/// <returns></returns>
		public bool IsModifiedRowItem(DataRow _dtRow, string _field)
		{
			// Added rows count as changed for every field. Unchanged, Deleted and Detached rows
			// count as unchanged. Modified rows compare the current and original versions with
			// object.Equals.
			if (_dtRow.RowState == DataRowState.Added)
			{
				return true;
			}
			else if (_dtRow.RowState != DataRowState.Modified)
			{
				return false;
			}
			else
			{
				if (_dtRow[_field].Equals(_dtRow[_field, DataRowVersion.Original]))
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// 변경된 경우만 assign
		/// </summary>
		/// <param name="_dtRow">데이터Row</param>
		/// <param name="_field">필드명</param>
		/// <param name="_value">수정할 Value</param>
		/// <returns></returns>
		public static bool ChangedAssign(DataRow _dtRow, string _field, object _value)
		{
			// Null means "no value given" and leaves the row alone; DBNull.Value clears the field.
			// Returns true only when the row was written.
			if (_value == null) { return false; }
			// Double columns compare numerically, so an existing 1.0 and a new "1" are equal and
			// nothing is written.
			if ((_dtRow[_field] is double) && (_value != DBNull.Value))
			{
				if (Convert.ToDouble(_dtRow[_field]) == Convert.ToDouble(_value)) { return false; }
			}
			else
			{
				if ((_dtRow[_field] == DBNull.Value) && (_value == DBNull.Value)) { return false; }
				// Other columns compare by text, so int 5 and "5" are equal.
				if ((_dtRow[_field] != DBNull.Value) && (_dtRow[_field].ToString() == _value.ToString())) { return false; }
			}
			_dtRow[_field] = _value;
			return true;
		}

		/// <summary>
		/// 데이터 Type이 유효한지 행동
		/// </summary>
		/// <param name="_dtCol"></param>
		/// <param name="_value"></param>
		/// <returns></returns>
		/// <remarks>null일 경우 true로 리턴</remarks>
		public static bool IsValidDataType(DataColumn _dtCol, object _value)
		{
			// Only null passes outright. DBNull.Value is checked by its text, which is empty, so
			// it fails for the numeric, bool and date types below.
			if (_value == null)
			{
				return true;
			}
			else
			{
				try
				{
					if (_dtCol.DataType == typeof(Int32))
					{
						int convertValue;
						return int.TryParse(_value.ToString(), out convertValue);
					}
					else if (_dtCol.DataType == typeof(Int16))
					{
						Int16 convertValue;
						return Int16.TryParse(_value.ToString(), out convertValue);
					}
                    else if (_dtCol.DataType == typeof(SByte))
                    {
                        SByte convertValue;
                        return SByte.TryParse(_value.ToString(), out convertValue);
                    }
                    else if (_dtCol.DataType == typeof(Boolean))
                    {
                        bool convertValue;
                        // Accepts "true"/"false" in any case, or a number equal to 0 or 1 such as
                        // "1" or "0.0". "2" fails.
                        if (bool.TryParse(_value.ToString(), out convertValue)){ return true; }
                        double convertValue2;
                        if (double.TryParse(_value.ToString(), out convertValue2))
                        {
                            if (convertValue2 == 0 || convertValue2 == 1)
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else if (_dtCol.DataType == typeof(Double))
					{
						double convertValue;
						return Double.TryParse(_value.ToString(), out convertValue);
					}
					else if (_dtCol.DataType == typeof(decimal))
					{
						// Decimal columns are checked by parsing as double.
						double convertValue;
						return double.TryParse(_value.ToString(), out convertValue);
					}
					else if (_dtCol.DataType == typeof(DateTime))
					{
						DateTime convertValue;
						return DateTime.TryParse(_value.ToString(), out convertValue);
					}
				}
				catch
				{
					return false;
				}
			}
			// Types not listed, such as string, Int64 and Byte, pass without a check.
			return true;
		}

		/// <summary>
		/// 신규 행 가져오기
		/// </summary>
		/// <param name="_dtTable">대상 데이터테이블</param>
		/// <returns></returns>
		public virtual DataRow GetNewRow(DataTable _dtTable)
		{
			return GetNewRow(_dtTable, -1);
		}

		/// <summary>
		/// 신규 행 가져오기
		/// </summary>
		/// <param name="_dtTable">대상 데이터테이블</param>
		/// <param name="_insertPos">입력위치(-1은 맨뒤에 입력)</param>
		/// <returns></returns>
		public virtual DataRow GetNewRow(DataTable _dtTable, int _insertPos)
		{
			// Numeric and bool columns start at 0 (false) and strings at empty. Other types, such
			// as DateTime and decimal, keep the column default. The master key is set to DBNull so
			// GetNewCode assigns one on save.
			DataRow dtRow = _dtTable.NewRow();

			Type[] numericTypes = new Type[] { typeof(Int64), typeof(Int32), typeof(Int16), typeof(SByte), typeof(Boolean), typeof(Double), typeof(Byte) };
			Type stringType = typeof(string);

			// Numeric Type(int, long, double) or SqlDbType.Char or SqlDbType.VarChar 의 경우 DB에 기본값으로 들어가지 않기 때문에
			// DataTable에 직접 기본값 지정해줌
			foreach (DataColumn col in _dtTable.Columns)
			{
				if (numericTypes.Contains(col.DataType))
				{
					dtRow[col.ColumnName] = 0;
				}
				else if (col.DataType == stringType)
				{
					dtRow[col.ColumnName] = string.Empty;
				}
			}
			dtRow[KeyField] = DBNull.Value;

			if (_insertPos == -1)
			{
				_dtTable.Rows.Add(dtRow);
			}
			else
			{
				// Mid-insert: the new row's detail key is the negated key of the row now at
				// _insertPos. For example, inserting before detail 3 gives -3. IsMidInsertedRow
				// and GetNewDtlSeq rely on this sign. That row's KeyField2 must hold a non-null
				// int, or the cast throws.
				if (KeyField2 != string.Empty)
				{
					int key2 = (int)_dtTable.Rows[_insertPos][KeyField2] * -1;
					dtRow[KeyField2] = key2;
				}
				_dtTable.Rows.InsertAt(dtRow, _insertPos);
			}
			return dtRow;
		}

		/// <summary>
		/// 신규 행 가져오기
		/// </summary>
		/// <param name="_dtTable">대상 데이터테이블</param>
		/// <param name="_insertPos">입력위치(-1은 맨뒤에 입력)</param>
		/// <returns></returns>
		public virtual DataRow GetNewRow_Key3(DataTable _dtTable, int _insertPos)
		{
			DataRow dtRow = _dtTable.NewRow();

			Type[] numericTypes = new Type[] { typeof(Int64), typeof(Int32), typeof(Int16), typeof(SByte), typeof(Boolean), typeof(Double), typeof(Byte) };
			Type stringType = typeof(string);

			// Numeric Type(int, long, double) or SqlDbType.Char or SqlDbType.VarChar 의 경우 DB에 기본값으로 들어가지 않기 때문에
			// DataTable에 직접 기본값 지정해줌
			foreach (DataColumn col in _dtTable.Columns)
			{
				if (numericTypes.Contains(col.DataType))
				{
					dtRow[col.ColumnName] = 0;
				}
				else if (col.DataType == stringType)
				{
					dtRow[col.ColumnName] = string.Empty;
				}
			}
			dtRow[KeyField] = DBNull.Value;
			// This variant clears both master and detail keys. On a mid-insert it negates the
			// sub-detail key instead of the detail key.
			dtRow[KeyField2] = DBNull.Value;

			if (_insertPos == -1)
			{
				_dtTable.Rows.Add(dtRow);
			}
			else
			{
				if (KeyField3 != string.Empty)
				{
					int key3 = (int)_dtTable.Rows[_insertPos][KeyField3] * -1;
					dtRow[KeyField3] = key3;
				}
				_dtTable.Rows.InsertAt(dtRow, _insertPos);
			}
			return dtRow;
		}

		/// <summary>
		/// 데이터Row 읽기
		/// </summary>
		/// <param name="_key"></param>
		/// <returns></returns>
		public virtual DataRow GetDataRow(string _key)
		{
			return m_db.GetDataRow(TableName, KeyField, _key, IsNumericKey);
		}

		/// <summary>
		/// 데이터Row 읽기
		/// </summary>
		/// <param name="_mastKey"></param>
		/// <param name="_detKey"></param>
		/// <returns></returns>
		public virtual DataRow GetDataRow(string _mastKey, string _detKey)
		{
			return m_db.GetDataRow(TableName, KeyField, _mastKey, IsNumericKey, KeyField2, _detKey, IsNumericKey2);
		}


		/// <summary>
		/// 데이터Row 읽기(3개의 Key로 읽기)
		/// </summary>
		/// <param name="_mastKey"></param>
		/// <param name="_detKey"></param>
		/// <param name="_subDetKey"></param>
		/// <returns></returns>
		public virtual DataRow GetDataRow(string _mastKey, string _detKey, string _subDetKey)
		{
			return m_db.GetDataRow(TableName, KeyField, _mastKey, IsNumericKey, KeyField2, _detKey, IsNumericKey2, KeyField3, _subDetKey, IsNumericKey3);
		}

		/// <summary>
		/// 해당 Code에 해당하는 데이터 Table을 리턴(1개 Key)
		/// </summary>
		/// <param name="_key">Primary key</param>
		/// <returns></returns>
		/// <remarks>해당 데이터가 없는 경우 null 리턴</remarks>
		public virtual DataTable GetDataTable(string _key)
		{
			// Numeric keys go through ToNumericLiteral, which throws on text that is not a number.
			// Text keys are escaped by AddSlashes and quoted.
			string sql;
			if (IsNumericKey)
			{
				sql = string.Format("select * from {0} where {1}={2}", TableName, KeyField, ToNumericLiteral(_key));
			}
			else
			{
				sql = string.Format("select * from {0} where {1}='{2}'", TableName, KeyField, m_db.AddSlashes(_key));
			}
			return m_db.GetDataTable(sql, true, true);
		}

		/// <summary>
		/// 해당 Code에 해당하는 데이터 Table을 리턴(2개 Key)
		/// </summary>
		/// <param name="_mastKey">Primary key1</param>
		/// <param name="_detKey">Primary key2</param>
		/// <returns></returns>
		/// <remarks>해당 데이터가 없는 경우 null 리턴</remarks>
		public virtual DataTable GetDataTable(string _mastKey, string _detKey)
		{
			string key = IsNumericKey ? ToNumericLiteral(_mastKey) : string.Format("'{0}'", m_db.AddSlashes(_mastKey));
			string key2 = IsNumericKey2 ? ToNumericLiteral(_detKey) : string.Format("'{0}'", m_db.AddSlashes(_detKey));
			string sql = string.Format("SELECT * FROM {0} WHERE {1} = {2} AND {3} = {4}", TableName, KeyField, key, KeyField2, key2);
			return m_db.GetDataTable(sql, true, true);
		}

		/// <summary>
		/// 해당 Code에 해당하는 데이터 Table을 리턴(3개 Key)
		/// </summary>
		/// <param name="_mastKey"></param>
		/// <param name="_detKey"></param>
		/// <param name="_subDetKey"></param>
		/// <returns></returns>
		public virtual DataTable GetDataTable(string _mastKey, string _detKey, string _subDetKey)
		{
			string key = IsNumericKey ? ToNumericLiteral(_mastKey) : string.Format("'{0}'", m_db.AddSlashes(_mastKey));
			string key2 = IsNumericKey2 ? ToNumericLiteral(_detKey) : string.Format("'{0}'", m_db.AddSlashes(_detKey));
			string key3 = IsNumericKey3 ? ToNumericLiteral(_subDetKey) : string.Format("'{0}'", m_db.AddSlashes(_subDetKey));
			string sql = string.Format("SELECT * FROM {0} WHERE {1} = {2} AND {3} = {4} AND {5} = {6}", TableName, KeyField, key, KeyField2, key2, KeyField3, key3);
			return m_db.GetDataTable(sql, true, true);
		}

		/// <summary>
		/// 비어있는 Empty DataTable 읽어오기 
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// 1=0 이기때문에 Data가 존재하지 않으나 Structure 정보는 획득함
		/// ex) Database 조회 후 예외사항 처리 필드 확장 등의 목적에 활용
		/// </remarks>
		public virtual DataTable GetEmptyDataTable()
		{
			return m_db.GetEmptyDataTable(TableName);
		}

        #region abstract 함수 IsValidInput 관련 작업 함수
        private void ClearLastInvalidErr()
        {
            this.LastInvalidErrCode = InvalidErrorType.NONE;
            this.LastInvalidErrMessage = string.Empty;
            this.LastInvalidErrField = string.Empty;
        }
        #endregion

        /// <summary>
        /// 해당 Save 작업 수행 전 반드시 선행되어야 할 유효성 Check
        /// </summary>
        /// <param name="_saveMode"></param>
        /// <param name="_dtRow"></param>
        /// <returns></returns>
        /// <remarks>해당 Class의 InvalidErrMessage에 최종 발생된 Error Message가 입력됨</remarks>
        public virtual bool IsValidInput(SaveMode _saveMode, DataRow _dtRow)
        {
            // The error state is cleared first, so LastInvalidErr* reflect only this call. EDIT on
            // a row not in the Modified state fails with NOT_MODIFIED. Other modes pass here.
            ClearLastInvalidErr();

			if (_saveMode == SaveMode.EDIT && _dtRow.RowState != DataRowState.Modified)
			{
				this.LastInvalidErrCode = InvalidErrorType.NOT_MODIFIED;
				this.LastInvalidErrMessage = "수정된 내용이 없습니다.";
				return false;
			}
			return true;
        }

		/// <summary>
		/// 해당 삭제 작업 수행 전 반드시 선행되어야 할 유효성 Check
		/// </summary>
		/// <param name="_code">Code</param>
		/// <returns></returns>
		/// <remarks>해당 Class의 InvalidErrMessage에 최종 발생된 Error Message가 입력됨</remarks>
        public virtual bool IsValidDelete(string _code)
        {
            // The base allows every delete and only resets the error state.
            ClearLastInvalidErr();
			return true;
		}

		/// <summary>
		/// 해당 삭제 작업 수행 전 반드시 선행되어야 할 유효성 Check
		/// </summary>
		/// <param name="_mastCode">Master Code</param>
		/// <param name="_detCode">Detail Code</param>
		/// <returns></returns>
		/// <remarks>해당 Class의 InvalidErrMessage에 최종 발생된 Error Message가 입력됨</remarks>
		public virtual bool IsValidDelete(string _mastCode, string _detCode)
		{
			ClearLastInvalidErr();
			return true;
		}

		/// <summary>
		/// 해당 삭제 작업 수행 전 반드시 선행되어야 할 유효성 Check
		/// </summary>
		/// <param name="_mastCode">Master Code</param>
		/// <param name="_detCode">Detail Code</param>
		/// <param name="_subDetCode">SubDetail Code</param>
		/// <returns></returns>
		/// <remarks>해당 Class의 InvalidErrMessage에 최종 발생된 Error Message가 입력됨</remarks>
		public virtual bool IsValidDelete(string _mastCode, string _detCode, string _subDetCode)
		{
			ClearLastInvalidErr();
			return true;
		}

        #region Protected Function

        /// <summary>
        /// 외래 키 체크(1개 key)
        /// </summary>
        /// <param name="_code"></param>
        /// <param name="_foreignKeyArray">필드 배열(TableName, Field)</param>
        /// <returns></returns>
        /// <remarks>해당 데이터가 없는 경우 에러메시지 true 반환</remarks>
        protected bool IsOkForeignKeyChecks(string _code, string[,] _foreignKeyArray, bool _bMessageYn = true)
        {
            // Each row of _foreignKeyArray is {table, column}. Returns false as soon as any listed
            // table holds a row with this code. Returns true when none do, including for an empty
            // array. LastInvalidErr* are not set.
            string sql;
            for (int i = 0; i < _foreignKeyArray.GetLength(0); i++)
            {
                if (IsNumericKey)
                {
                    // Quoting follows this table's IsNumericKey, not the referencing column's
                    // type.
                    sql = string.Format("{0} = {1}", _foreignKeyArray[i, 1], ToNumericLiteral(_code));
                }
                else
                {
                    sql = string.Format("{0} = '{1}'", _foreignKeyArray[i, 1], m_db.AddSlashes(_code));
                }
                if (m_db.IsExistRow(_foreignKeyArray[i, 0], sql))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 외래 키 체크(3개 key)
        /// </summary>
        /// <param name="_pkey1"></param>
        /// <param name="_pkey2"></param>
        /// <param name="_pkey3"></param>
        /// <param name="_foreignKeyArray">필드 배열(TableName, Field)</param>
        /// <returns></returns>
        /// <remarks>해당 데이터가 없는 경우 에러메시지 true 반환</remarks>
        protected bool IsOkForeignKeyChecks(string _pkey1, string _pkey2, string _pkey3, string[,] _foreignKeyArray)
        {
            // Columns 1 to 3 of each array row name the referencing columns for keys 1 to 3.
            // Column 0 is the table.
            string sql;
            for (int i = 0; i < _foreignKeyArray.GetLength(0); i++)
            {
                if (IsNumericKey)
                {
                    sql = string.Format("{0} = {1}", _foreignKeyArray[i, 1], ToNumericLiteral(_pkey1));
                }
                else
                {
                    sql = string.Format("{0} = '{1}'", _foreignKeyArray[i, 1], m_db.AddSlashes(_pkey1));
                }
                if (IsNumericKey2)
                {
                    sql += string.Format(" AND {0} = {1}", _foreignKeyArray[i, 2], ToNumericLiteral(_pkey2));
                }
                else
                {
                    sql += string.Format(" AND {0} = '{1}'", _foreignKeyArray[i, 2], m_db.AddSlashes(_pkey2));
                }
                if (IsNumericKey3)
                {
                    sql += string.Format(" AND {0} = {1}", _foreignKeyArray[i, 3], ToNumericLiteral(_pkey3));
                }
                else
                {
                    sql += string.Format(" AND {0} = '{1}'", _foreignKeyArray[i, 3], m_db.AddSlashes(_pkey3));
                }
                if (m_db.IsExistRow(_foreignKeyArray[i, 0], sql))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 외래 키 체크(2개 key)
        /// </summary>
        /// <param name="_pkey1"></param>
        /// <param name="_pkey2"></param>
        /// <param name="_foreignKeyArray">필드 배열(TableName, Field)</param>
        /// <returns>해당 데이터가 없는 경우 에러메시지 true 반환</returns>
        protected bool IsOkForeignKeyChecks(string _pkey1, string _pkey2, string[,] _foreignKeyArray, bool _bOnlyNumericKey = false)
        {
            string sql;
            for (int i = 0; i < _foreignKeyArray.GetLength(0); i++)
            {
                // _bOnlyNumericKey writes both keys unquoted whatever the IsNumericKey flags say.
                if (IsNumericKey || _bOnlyNumericKey)
                {
                    sql = string.Format("{0} = {1}", _foreignKeyArray[i, 1], ToNumericLiteral(_pkey1));
                }
                else
                {
                    sql = string.Format("{0} = '{1}'", _foreignKeyArray[i, 1], m_db.AddSlashes(_pkey1));
                }
                if (IsNumericKey2 || _bOnlyNumericKey)
                {
                    sql += string.Format(" AND {0} = {1}", _foreignKeyArray[i, 2], ToNumericLiteral(_pkey2));
                }
                else
                {
                    sql += string.Format(" AND {0} = '{1}'", _foreignKeyArray[i, 2], m_db.AddSlashes(_pkey2));
                }
                if (m_db.IsExistRow(_foreignKeyArray[i, 0], sql))
                {
                    return false;
                }
            }
            return true;
        }

        #region Input Validity Check

        /// <summary>
        /// 필수 항목 체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <returns></returns>
        protected bool IsValidCaseRequired(string _title, string _field, DataRow _dtRow)
        {
            // DBNull counts as empty because its text is "". Whitespace does not count as empty.
            if (_dtRow[_field].ToString() == string.Empty)
            {
                this.LastInvalidErrCode = InvalidErrorType.IS_EMPTY;
                this.LastInvalidErrMessage = string.Format("[{0}]은(는) 필수 입력사항입니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 필드값이 유효 범위 벗어났는지 Check
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_min">유효 범위 Min</param>
        /// <param name="_max">유효 범위 Max</param>
        /// <returns></returns>
        protected bool IsValidCaseRange(string _title, string _field, DataRow _dtRow, int _min, int _max)
        {
            int val;
            // DBNull becomes -1, so it fails any range whose _min is 0 or more. For example, range
            // 0~100 reports "현재 입력값: -1". Convert.ToInt32 rounds doubles to the nearest even
            // number, so 2.5 becomes 2.
            if (_dtRow[_field] == DBNull.Value)
            { val = -1; }
            else
            {
                val = Convert.ToInt32(_dtRow[_field]);
            }
            if (val < _min || val > _max)
            {
                this.LastInvalidErrCode = InvalidErrorType.OVER_RANGE;
                this.LastInvalidErrMessage = string.Format("[{0}]의 범위는 {1} ~ {2}까지입니다.\n현재 입력값: {3}", _title, _min, _max, val);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 필드값이 유효 범위 벗어났는지 Check
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_min">유효 범위 Min</param>
        /// <param name="_max">유효 범위 Max</param>
        /// <returns></returns>
        protected bool IsValidCaseRange(string _title, string _field, DataRow _dtRow, double _min, double _max)
        {
            double val;
            if (_dtRow[_field] == DBNull.Value)
            { val = -1; }
            else
            {
                val = Convert.ToDouble(_dtRow[_field]);
            }
            if (val < _min || val > _max)
            {
                this.LastInvalidErrCode = InvalidErrorType.OVER_RANGE;
                // n0 shows no decimals and adds group separators, e.g. 1234567.8 shows as
                // 1,234,568.
                this.LastInvalidErrMessage = string.Format("[{0}]의 범위는 {1:n0} ~ {2:n0}까지입니다.\n현재 입력값: {3:n0}", _title, _min, _max, val);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 해당 값이 DataBase에 이미 등록되어있는지 체크(유일값 체크)
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isShowYesNoMsg">메시지[이미 등록됨/계속 진행 할까요?]\r\n표시여부</param>
        /// <param name="_isCheckModified">필드값이 변경되었을 경우에만 Check 하려면 true입력</param>
        /// <param name="_saveMode">Save Mode</param>
        /// <param name="_sWhere">검색조건문(Where절 사용:필드명=값)[+ and 필드명=값, + and 필드명2=값]</param>
        /// <param name="_IsNumericfield">Integer인 field인 경우 true, 문자열필드면 false</param>
        /// <returns></returns>
        protected bool IsValidCaseUniq(string _title, string _field, DataRow _dtRow, bool _isShowYesNoMsg, bool _isCheckModified, TableBase.SaveMode _saveMode, string _sWhere = "", bool _IsNumericfield = false)
        {
            // Checks uniqueness in this table, using its own KeyField.
            return IsValidCaseUniq(_title, TableName, KeyField, _field, _dtRow, _isShowYesNoMsg, _isCheckModified, _saveMode, _sWhere, _IsNumericfield);
        }

        /// <summary>
        /// 해당 값이 DataBase에 이미 등록되어있는지 체크(유일값 체크)
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_table">Table Name</param>
        /// <param name="_keyfield">Table의 key필드명</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isShowYesNoMsg">메시지[이미 등록됨/계속 진행 할까요?]\r\n표시여부</param>
        /// <param name="_isCheckModified">필드값이 변경되었을 경우에만 Check 하려면 true입력</param>
        /// <param name="_saveMode">Save Mode</param>
        /// <param name="_sWhere">검색조건문(Where절 사용:필드명=값)[+ and 필드명=값, + and 필드명2=값]</param>
        /// <param name="_IsNumericfield">Integer인 field인 경우 true, 문자열필드면 false</param>
        /// <returns></returns>
        protected bool IsValidCaseUniq(string _title, string _table, string _keyfield, string _field, DataRow _dtRow, bool _isShowYesNoMsg, bool _isCheckModified, TableBase.SaveMode _saveMode, string _sWhere = "", bool _IsNumericfield = false)
        {
            //수정된 필드인지 체크
            if (_isCheckModified && !this.IsModifiedRowItem(_dtRow, _field))
            {
                // With _isCheckModified, an unchanged field skips the lookup. Added rows are
                // always checked.
                return true;
            }

            string sWhere = string.Empty;
            // EDIT excludes the row itself by its key, so a record is not a duplicate of itself.
            // Quoting follows this instance's IsNumericKey, even when _table is another table.
            // _sWhere is joined with AND.
            if (_saveMode == SaveMode.EDIT)
            {
                sWhere = string.Format("{0} <> {1}", _keyfield, this.IsNumericKey ? _dtRow[KeyField].ToString() : string.Format("'{0}'", m_db.AddSlashes(_dtRow[KeyField].ToString())));
                if (_sWhere != string.Empty)
                {
                    sWhere += string.Format(" AND {0}", _sWhere);
                }
            }
            else if (_saveMode == SaveMode.ADDNEW && _sWhere != string.Empty)
            {
                // For ADDNEW, _sWhere is the only condition and is passed as given. COPY, VIEW and
                // NONE add no condition.
                sWhere += string.Format(" {0}", _sWhere);
            }

            //필드값 유일값 체크
            string sTemp = _dtRow[_field].ToString();
            if (m_db.IsUniq(_table, _field, sTemp, sWhere, _IsNumericfield))
            {
                return true;
            }
            else
            {
                //Message출력 예/아니오
                if (_isShowYesNoMsg)
                {
                    // With _isShowYesNoMsg, a duplicate still returns true and no error is
                    // recorded.
                    return true;
                }
                else
                {
                    this.LastInvalidErrMessage = string.Format("『{0}』는 이미 등록된 {1}입니다.", sTemp, _title);
                    this.LastInvalidErrCode = InvalidErrorType.NOT_UNIQ;
                    this.LastInvalidErrField = _field;
                    return false;
                }
            }
        }

        /// <summary>
        /// 이벤,할인 Master시작일, 종료일 날짜 포맷 유효한지
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="date"></param>
        /// <returns></returns>
        protected bool IsValidCaseEventPriceDate(string _title, string _field, string date)
        {
            bool bValidDate = true;
            try
            {
                // Null or empty counts as valid. Parsing uses the current culture.
                if (!string.IsNullOrEmpty(date))
                    Convert.ToDateTime(date);
            }
            catch (Exception)
            {
                bValidDate = false;
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format(" [{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
            }

            return bValidDate;
        }
        
        /// <summary>
        /// 최대 저장 글자수 초과 Check
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_maxlength">최대 글자수</param>
        /// <returns>공백이거나 _maximum 이내일 경우 true, 넘을 경우 false</returns>
        protected bool IsValidCaseMaxLength(string _title, string _field, DataRow _dtRow, int _maxlength)
        {
            // Length counts UTF-16 characters, so each Hangul syllable counts as one; "가나다" is 3.
            if (_dtRow[_field] == DBNull.Value || _dtRow[_field].ToString() == string.Empty)
            {
                return true;
            }
            int len = _dtRow[_field].ToString().Length;
            if (len > _maxlength)
            {
                this.LastInvalidErrCode = InvalidErrorType.OVER_MAXLENGTH;
                this.LastInvalidErrMessage = string.Format("[{0}]는 최대 {1}글자까지 입력가능합니다.\n현재 입력된 내용은 {2}글자입니다.", _title, _maxlength, len);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 값에 대한 형식 체크 Handler
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        protected delegate bool IsValidHandler(string val);

        /// <summary>
        /// 값 형식 체크
        /// </summary>
        /// <param name="_isValid">형식체크 Handler</param>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isAllowEmpty">Space일 경우 형식체크 패스</param>
        /// <returns></returns>
        protected bool IsValidFormat(IsValidHandler _isValid, string _title, string _field, DataRow _dtRow, bool _isAllowEmpty)
        {
            // Empty text returns _isAllowEmpty without touching LastInvalidErr*. The zip code,
            // email and number checks below follow the same rule.
            if (_dtRow[_field].ToString() == string.Empty)
            {
                return _isAllowEmpty; //공백인 경우 형식체크 넘김
            }
            if (!(_isValid(_dtRow[_field].ToString())))
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format("[{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 우편번호 형식체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isAllowEmpty">Space일 경우 형식체크 패스</param>
        /// <returns></returns>
        protected bool IsValidFormatZipcode(string _title, string _field, DataRow _dtRow, bool _isAllowEmpty)
        {
            if (_dtRow[_field].ToString() == string.Empty)
            {
                return _isAllowEmpty;
            }
            if (!(DataVerify.IsValidZipCode(_dtRow[_field].ToString())))
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format("[{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Email 형식체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isAllowEmpty">Space일 경우 형식체크 패스</param>
        /// <returns></returns>
        protected bool IsValidFormatEmail(string _title, string _field, DataRow _dtRow, bool _isAllowEmpty)
        {
            if (_dtRow[_field].ToString() == string.Empty)
            {
                return _isAllowEmpty;
            }
            if (!(DataVerify.IsValidEmail(_dtRow[_field].ToString())))
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format("[{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 사업자번호 형식체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isAllowEmpty">Space일 경우 형식체크 패스</param>
        /// <returns></returns>
        protected bool IsValidFormatSaUpNumb(string _title, string _field, DataRow _dtRow, bool _isAllowEmpty)
        {
            if (_dtRow[_field].ToString() == string.Empty)
            {
                return _isAllowEmpty;
            }
            if (!(DataVerify.IsValidSaUpNumb(_dtRow[_field].ToString())))
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format("[{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 주민등록번호 형식체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isAllowEmpty">Space일 경우 형식체크 패스</param>
        /// <returns></returns>
        protected bool IsValidFormatJuMinNumb(string _title, string _field, DataRow _dtRow, bool _isAllowEmpty)
        {
            if (_dtRow[_field].ToString() == string.Empty)
            {
                return _isAllowEmpty;
            }
            if (!(DataVerify.IsValidJuMinNumb(_dtRow[_field].ToString())))
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format("[{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 사업자번호(개인,법인) 형식체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_isAllowEmpty">Space일 경우 형식체크 패스</param>
        /// <returns></returns>
        protected bool IsValidFormatSaUpJuMinNumb(string _title, string _field, DataRow _dtRow, bool _isAllowEmpty)
        {
            if (_dtRow[_field].ToString() == string.Empty)
            {
                return _isAllowEmpty;
            }
            if (!(DataVerify.IsValidSaUpJuMinNumb(_dtRow[_field].ToString())))
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrMessage = string.Format("[{0}] 형식이 잘못되었습니다.", _title);
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 종사업장 형식체크
        /// </summary>
        /// <param name="_title">항목명(한글)</param>
        /// <param name="_field">필드명</param>
        /// <param name="_dtRow">DataRow object</param>
        /// <returns></returns>
        protected bool IsValidFormatSubCompSn(string _title, string _field, DataRow _dtRow)
        {
            // Empty passes; otherwise exactly 4 characters are required, e.g. "0001". Only the
            // code and field are set, not a message.
            if (_dtRow[_field].ToString() != string.Empty && _dtRow[_field].ToString().Length != 4)
            {
                this.LastInvalidErrCode = InvalidErrorType.FORMAT_ERROR;
                this.LastInvalidErrField = _field;
                return false;
            }
            return true;
        }

        #endregion

        #region Etc

        /// <summary>
        /// 해당 코드 생성
        /// </summary>
        /// <param name="_dtRow">DataRow object</param>
        /// <param name="_max">최대값 char(9) = 999999999</param>
        /// <returns></returns>
        protected int GetNewCode(DataRow _dtRow, int _max, string _sqlWhere = "")
        {
            // A key is drawn only while KeyField is DBNull, as GetNewRow leaves it. The key is
            // written back into the row, so later calls return the same value. An existing key is
            // returned as an int.
            int Code;
            if (_dtRow[KeyField] == DBNull.Value)
            {
                Code = m_db.GetNextSeq(TableName, KeyField, _sqlWhere, _max);
                _dtRow[KeyField] = Code;
            }
            else { Code = Convert.ToInt32(_dtRow[KeyField]); }
            return Code;
        }

        #endregion

        #region Detail Row 입력 관련 함수

        /// <summary>
        /// Detail Mid Inserted Row인지 여부 반환
        /// </summary>
        /// <param name="_dtRow"></param>
        /// <returns></returns>
        protected bool IsMidInsertedRow(DataRow _dtRow)
        {
            // A negative detail key marks a row inserted before an existing one by GetNewRow.
            // KeyField2 must hold an int.
            if (_dtRow[KeyField2] != DBNull.Value && (int)_dtRow[KeyField2] < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Master, Detail KEY가 Numeric일 때 사용
        /// DB에서 읽어온 Row인 경우 DB에 등록 된 Master Key, 새로 추가된 Row인 경우 MAX(Detail Key) + 1
        /// Mid Inserted Row인 경우 -(현재 판매라인 Key) 리턴함
        /// </summary>
        /// <param name="_dtRow"></param>
		/// <param name="_KeyField1">기준 키1</param>
		/// <param name="_KeyField2">기준 키2</param>
        /// <returns></returns>
        protected int GetNewDtlSeq(DataRow _dtRow, string _KeyField1 = "", string _KeyField2 = "")
        {
			if (_KeyField1 == "")
			{
				_KeyField1 = this.KeyField;
			}
			if (_KeyField2 == "")
			{
				_KeyField2 = this.KeyField2;
			}

            // DBNull or 0 means a new row, which takes the next detail sequence within the same
            // master key. Negative means a mid-insert: -3 returns 3, the slot InsertMidRow frees.
            // A positive key is kept as is.
            int seq = _dtRow[_KeyField2] == DBNull.Value ? 0 : (int)_dtRow[_KeyField2];
            if (seq == 0)
            {
				// Master key quoting follows IsNumericKey even when _KeyField1 names another
				// column.
				string code = this.IsNumericKey ? _dtRow[_KeyField1].ToString() : string.Format("'{0}'", m_db.AddSlashes(_dtRow[_KeyField1].ToString()));
                string where = string.Format("{0} = {1}", _KeyField1, code);
                seq = m_db.GetNextSeq(this.TableName, _KeyField2, where, -1);
			}
            else if (seq < 0)//Midinsert Row
            {
                seq *= -1;
            }
            return seq;            
        }

        /// <summary>
        /// SubDetail KEY가 Numeric일 때 사용
        /// DB에서 읽어온 Row인 경우 DB에 등록 된 SubDetail Key, 새로 추가된 Row인 경우 MAX(SubDetail Key) + 1
        /// </summary>
        /// <param name="_dtRow"></param>
        /// <returns></returns>
        protected int GetNewSubDtlSeq(DataRow _dtRow)
        {
            int seq;
            // DBNull or 0 takes the next sub-detail sequence within the same master and detail
            // keys. Any other value, negative included, is returned unchanged.
            if (_dtRow[KeyField3] == DBNull.Value || (int)_dtRow[KeyField3] == 0)
            {
				string code = this.IsNumericKey ? _dtRow[this.KeyField].ToString() : string.Format("'{0}'", m_db.AddSlashes(_dtRow[this.KeyField].ToString()));
                string code2 = this.IsNumericKey2 ? _dtRow[this.KeyField2].ToString() : string.Format("'{0}'", m_db.AddSlashes(_dtRow[this.KeyField2].ToString()));
                string where = string.Format("{0} = {1} AND {2} = {3}", this.KeyField, code, this.KeyField2, code2);
                seq = m_db.GetNextSeq(this.TableName, this.KeyField3, where, -1);
            }
            else
            {
                seq = (int)_dtRow[KeyField3];
            }
            return seq;
        }

        /// <summary>
        /// SubDetail Mid Inserted Row인지 여부 반환
        /// </summary>
        /// <param name="_dtRow"></param>
        /// <returns></returns>
        protected bool IsMidInsertedRow_Key3(DataRow _dtRow)
        {
            if (_dtRow[KeyField3] != DBNull.Value && (int)_dtRow[KeyField3] < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SubDetail KEY가 Numeric일 때 사용
        /// 새로 추가된 Row인 경우 MAX(SubDetail Key) + 1
        /// Mid Inserted Row인 경우 -(현재 라인 Key) 리턴함
        /// </summary>
        /// <param name="_dtRow"></param>
		/// <param name="_KeyField1">기준 키1</param>
		/// <param name="_KeyField2">기준 키2</param>
		/// <param name="_KeyField3">기준 키3</param>
        /// <returns></returns>
        protected int GetNewDtlSeq_Key3(DataRow _dtRow, string _KeyField1 = "", string _KeyField2 = "", string _KeyField3 = "")
        {
			if (_KeyField1 == "")
			{
				_KeyField1 = this.KeyField;
			}
			if (_KeyField2 == "")
			{
				_KeyField2 = this.KeyField2;
			}
			if (_KeyField3 == "")
			{
				_KeyField3 = this.KeyField3;
			}

            // Same rule as GetNewDtlSeq, applied to the sub-detail key within the master and
            // detail keys.
            int seq = _dtRow[_KeyField3] == DBNull.Value ? 0 : (int)_dtRow[_KeyField3];
            if (seq == 0)
            {
				string code = this.IsNumericKey ? _dtRow[_KeyField1].ToString() : string.Format("'{0}'", m_db.AddSlashes(_dtRow[_KeyField1].ToString()));
				string code2 = this.IsNumericKey2 ? _dtRow[_KeyField2].ToString() : string.Format("'{0}'", m_db.AddSlashes(_dtRow[_KeyField2].ToString()));
                string where = string.Format("{0} = {1} AND {2} = {3}", _KeyField1, code, _KeyField2, code2);
                seq = m_db.GetNextSeq(this.TableName, _KeyField3, where, -1);
			}
            else if (seq < 0)//Midinsert Row
            {
                seq *= -1;
            }
            return seq;
        }
        #endregion

        #endregion

        #region Private Function

        /// <summary>
        /// 숫자형 키 값을 SQL 숫자 리터럴로 변환
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        private static string ToNumericLiteral(string _value)
        {
            // Accepts surrounding spaces, a sign and a '.' decimal point only. Thousands
            // separators, exponents, empty and null input throw. Output is invariant and keeps the
            // scale, e.g. " -12.50 " gives "-12.50".
            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
            return decimal.Parse(_value, styles, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// 해당 라인에서 해당 Insert 위치의 앞에 행을 Insert
        /// [EX] 1;-1;2가 존재하고 앞행을 Insert할 경우. 1;-1;3 로 업데이트 된 뒤 상위에서 2;-1;2로 추가되어야 하고 여기서 1;-1;2로 추가됨
        /// _insertSeq 부터 KeyField2+1 으로 Update되고 _insertRow Seq가 _insertSeq로 추가됨
        /// </summary>
        /// <param name="_insertSeq">[EX]위에 입력 예제에서 2가 됨</param>
        /// <param name="_insertRow"></param>
        /// <returns></returns>
        protected bool InsertMidRow(int _insertSeq, DataRow _insertRow, int _increase = 1)
        {
            // Frees detail slot _insertSeq for this master by adding _increase to every detail key
            // at or above it, first in the DB and then in memory. For example, with details 1, 2,
            // 3, inserting at 2 leaves 1, 3, 4. The caller then saves the new row as 2.
            string sql;
            StringBuilder sb = new StringBuilder();

            sql = string.Format("UPDATE {0} SET ", this.TableName);
            m_db.UpdateAppendN(sb, this.KeyField2, this.KeyField2 + "+" + _increase.ToString());
            m_db.UpdateAppendN(sb, "data_updated", "data_updated");
            sb.AppendFormat(" WHERE {0}={1} AND {2}>={3}", this.KeyField, this.IsNumericKey ? _insertRow[this.KeyField].ToString() : string.Format("'{0}'", m_db.AddSlashes(_insertRow[this.KeyField].ToString())), this.KeyField2, _insertSeq);
            // Updating the highest key first moves 3 to 4 before 2 to 3. This avoids a momentary
            // duplicate when the detail key is part of a unique key.
            sb.AppendFormat(" ORDER BY {0} DESC", this.KeyField2);
            sql += sb.ToString();
            // When no DB row is at or above _insertSeq, false is returned and the in-memory rows
            // are not shifted.
            if (m_db.ExecuteNonQuery(sql) <= 0)
            {
                return false;
            }

            string filter = string.Format("{0} >= {1}", this.KeyField2, _insertSeq);
            string orderby = string.Format("{0} DESC", this.KeyField2);
            foreach (DataRow dr in _insertRow.Table.Select(filter, orderby))
            {
                dr[this.KeyField2] = (int)dr[this.KeyField2] + _increase;
                // The DB already holds the shifted key, so each row is marked unchanged rather
                // than left as a pending edit.
                dr.AcceptChanges();
            }
            return true;
        }
        #endregion

		#region Static

		/// <summary>
		/// DataRow로 구성된 DataTable에서 primary key로 row 찾아서 삭제(DataRow.Delete - RowState만 Deleted로 변경됨 / DataTable.Rows.Remove - DataTable에서 삭제됨)
		/// </summary>
		/// <param name="table"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public static bool DataRowDelete(DataTable table, object key)
		{
			// Rows.Remove detaches the row, so no Deleted row is left for a later save to write.
			// The table needs a PrimaryKey for Find. Returns false when no row has the key.
			if (table.PrimaryKey.Length == 0)
			{
				MessageBox.Show("DataTable에 PrimaryKey가 설정되지 않아 해당 기능을 처리할 수 없습니다.");
				return false;
			}

			DataRow dr = table.Rows.Find(key);//1개의 필드로 구성된 key만 가능함
			if (dr == null)
			{
				return false;
			}

			table.Rows.Remove(dr);
			return true;
		}

		#endregion

        #region "Skip Validation 관련 함수"
        /// <summary>
        /// Skip Validation 배열에 필드 이름이 있는지 확인
        /// </summary>
        /// <param name="_fieldName"></param>
        /// <returns></returns>
        protected bool IsSkipValidation(string _fieldName)
        {
            // A null list skips nothing. The match is exact and case-sensitive.
            if (this.SkipValidations == null)
            {
                return false;
            }
            if (this.SkipValidations.Contains<string>(_fieldName))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
