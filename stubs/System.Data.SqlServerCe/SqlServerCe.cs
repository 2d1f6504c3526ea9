// 대체품(stand-in): Microsoft SQL Server Compact 의 System.Data.SqlServerCe 어셈블리 대신.
// 이 패키지는 어느 패키지 저장소에도 없으므로, ZalneVia.DB 의 DbSqlCe 가 부르는 형식과 멤버만
// 빌드되도록 둔다. 연결 문자열과 파라미터 값은 보관하지만, 실제 .sdf 파일을 열거나 SQL 을
// 실행하지는 않는다 (NotSupportedException). 실제 환경에서는 SQL Server Compact 4.0 을 참조한다.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        const string NOT_SUPPORTED = "SQL Server Compact 엔진이 없는 대체 어셈블리입니다.";

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database { get { throw new NotSupportedException(NOT_SUPPORTED); } }
        public override string DataSource { get { throw new NotSupportedException(NOT_SUPPORTED); } }
        public override string ServerVersion { get { throw new NotSupportedException(NOT_SUPPORTED); } }
        /// <summary>
        /// Always Closed here, because Open throws; the real connection reports Open after a
        /// successful Open.
        /// </summary>
        public override ConnectionState State { get { return ConnectionState.Closed; } }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(NOT_SUPPORTED); }
        public override void Close() { }
        public override void Open() { throw new NotSupportedException(NOT_SUPPORTED); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(NOT_SUPPORTED); }
        protected override DbCommand CreateDbCommand() { throw new NotSupportedException(NOT_SUPPORTED); }
    }

    public sealed class SqlCeParameter : DbParameter
    {
        public SqlCeParameter()
        {
        }

        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType() { DbType = DbType.String; }
    }

    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        /// <summary>
        /// Both arguments are ignored, so SelectCommand stays null and Fill throws, unlike SQL
        /// Server Compact, which builds the select command from them.
        /// </summary>
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
        }
    }
}
