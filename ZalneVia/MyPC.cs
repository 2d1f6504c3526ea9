using System;

namespace ZalneVia
{
    public static class MyPC
    {
        /// <summary>
        /// 이 컴퓨터의 이름을 구한다.
        /// </summary>
        /// <returns>컴퓨터 이름</returns>
        public static string GetMyComputerName()
        {
            // The NetBIOS name of the local computer.
            return Environment.MachineName;
        }
    }
}
