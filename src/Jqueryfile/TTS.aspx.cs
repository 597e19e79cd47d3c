/*
 * Diagnostics page for text-to-speech. It runs SpeakThread.TTSinfoThread, then writes seven
 * numbered lines: the configured voice, cached voice state, a fixed reference list of voice names,
 * and the voices reported by that SpeakThread instance.
 */
using System;
using System.Text;
using Mvccom;
using FeiShareLibrary;

namespace Obvavo.Jqueryfile
{
    /// <summary>
    /// TTS 的摘要说明。
    /// </summary>
    public partial class TTS : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            // No-store keeps browsers from reusing an older copy, so each visit shows the current
            // cached values.
            Response.Cache.SetNoStore();
             
            SpeakThread speakthread = new SpeakThread();
            speakthread.TTSinfoThread();


            Response.Write("1 系统设置语音：" + Fun.SelectVoice + "<br>");
            Response.Write("2 当前使用语音缓存信息：" + Fun.GetCache("nowvoice") + "<br><br>");
            Response.Write("3 synthRate：" + Fun.GetCache("synthRate") + "<br><br>");
            Response.Write(
                 "4 一般可用语音名称（参考信息）：en-US： VW Paul,VW-Kate zh-CN:VW Lily,Microsoft Lili,Microsoft Mary,Microsoft Huihui Desktop,Microsoft Zira Desktop  Girl XiaoKun <br><br>");

            // TTSInfo is read from the same instance on which TTSinfoThread has just been run.
            Response.Write("5 当前系统可使用语音：" + speakthread.TTSInfo + "<br>");

            Response.Write("6 记录：" + Fun.GetCache("voicelog") + "<br>");
            Response.Write("7 firstvoice：" + Fun.GetCache("firstvoice") + "<br>");

            Response.End();
        }
    }
}
