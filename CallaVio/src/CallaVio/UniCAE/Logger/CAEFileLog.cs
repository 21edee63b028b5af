using System;
using System.Linq;
using System.Text;
using System.IO;

namespace CallaVio.UniCAE.Logger
{
    public class CAEFileLog : CAEILog
    {
#if UNITY_EDITOR
        private string fileName = "Assets/Plugins/RionDriver/CAE/caelog.html";
#else
        private string fileName = "caelog.html";
#endif

        private enum LogColor
        {
            RED,
            YELLOW,
            BLUE,
            GREEN,
            ROSE,
            PURPLE,
        }

        public CAEFileLog()
        {
            ;
        }

        public void LogTrace(string _category, string _msg)
        {
            this.WriteToFile(LogColor.ROSE, "[" + DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "][" + _category + "] TRACE - " + _msg);
        }

        public void LogDebug(string _category, string _msg)
        {
            this.WriteToFile(LogColor.BLUE, "[" + DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "][" + _category + "] DEBUG - " + _msg);
        }

        public void LogInfo(string _category, string _msg)
        {
            this.WriteToFile(LogColor.GREEN, "[" + DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "][" + _category + "] INFO - " + _msg);
        }

        public void LogWarning(string _category, string _msg)
        {
            this.WriteToFile(LogColor.YELLOW, "[" + DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "][" + _category + "] WARNING - " + _msg);
        }

        public void LogError(string _category, string _msg)
        {
            this.WriteToFile(LogColor.RED, "[" + DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + "][" + _category + "] ERROR - " + _msg);
        }

        public void LogException(string _category, Exception _exception)
        {
            this.WriteToFile(LogColor.PURPLE, _exception.ToString());
        }

        private void WriteToFile(LogColor _color, string _log)
        {
            string xmlLayout = "<font color=\"{0}\"><strong>{1}</strong></font><br>";

            FileStream stream = new FileStream(this.fileName, FileMode.Append);

            if (null != stream)
            {
                string log = string.Format(xmlLayout, ColorToString(_color), _log);
                byte[] data = Encoding.UTF8.GetBytes(log);

                stream.Write(data, 0, data.Length);

                stream.Flush();
                stream.Close();
            }
        }

        private string ColorToString(LogColor _color)
        {
            switch (_color)
            {
                case LogColor.RED: return "#750000";
                case LogColor.BLUE: return "#007979";
                case LogColor.GREEN: return "#006000";
                case LogColor.PURPLE: return "#5E005E";
                case LogColor.ROSE: return "#BF0060";
                case LogColor.YELLOW: return "#977C00";
                default: return "black";
            }
        }
    }
}
