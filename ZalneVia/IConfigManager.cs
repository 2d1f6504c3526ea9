namespace ZalneVia
{
    /// <summary>
    /// 설정값(Key=Value)을 읽고 쓰는 관리자
    /// </summary>
    public interface IConfigManager
    {
        string GetValue(string key, string defaultValue);

        void SetValue(string key, string value);

        void DeleteKey(string key);
    }
}
