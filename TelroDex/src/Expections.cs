/*
 * Holds shared exception instances; Networker throws XError01 when its connection attempt fails.
 */
namespace TelroDex
{
    public class Expections
    {
        public Expections()
        {

        }

        public static System.Exception XError01 = new System.Exception("XError01：对目标的连接请求失败！");

    }
}
