/*
 * Runs commands through a hidden cmd.exe with redirected streams. RunCmd sends one command
 * followed by exit and returns everything the shell printed. RunProgram starts any program,
 * optionally writes one line to its input, and returns without waiting for it.
 */
using System.Diagnostics;

namespace SelvaVan
{
    /// <summary>
    /// 执行CMD命令
    /// </summary>
    public class Cmd
    {
        /// <summary>
        /// One Process object is reused by every RunCmd call, and its StartInfo is set again each
        /// time.
        /// </summary>
        private Process proc;

        /// <summary>
        /// 创建CMD进程
        /// </summary>
        public Cmd()
        {
            proc = new Process();
        }

        public string RunCmd(string cmd)
        {
            //창 없이 cmd 실행
            proc.StartInfo.CreateNoWindow = true;
            //기본 cmd 실행
            proc.StartInfo.FileName = "cmd.exe";

            // Redirecting streams requires UseShellExecute to be false.
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;


            proc.Start();//Protocess 시작
            // Stderr is read in the background so a full error pipe cannot block the process while
            // stdout is read to the end.
            proc.StandardError.ReadToEndAsync();//오류 출력 버리기
            proc.StandardInput.WriteLine(cmd);//명령입력
            // Without exit, the shell would keep waiting for input and the ReadToEnd below would
            // not return.
            proc.StandardInput.WriteLine("exit");//cmd 종료
            string result = proc.StandardOutput.ReadToEnd();//결과 전송
            proc.Close();

            return result;
        }

        /// <summary>
        /// 直接执行程序，带cmd命令
        /// </summary>
        public void RunProgram(string programName, string cmd = "")
        {
            //창 없이 실행
            Process customProc = new Process();
            customProc.StartInfo.CreateNoWindow = true;
            customProc.StartInfo.FileName = programName;

            customProc.StartInfo.UseShellExecute = false;
            customProc.StartInfo.RedirectStandardError = true;
            customProc.StartInfo.RedirectStandardInput = true;
            customProc.StartInfo.RedirectStandardOutput = true;
            customProc.Start();
            // The default empty string skips writing to the program's input.
            if (cmd.Length > 0)
                customProc.StandardInput.WriteLine(cmd);//명령입력     

            // Close releases this object's handle and streams; it does not end the started
            // program.
            customProc.Close();
        }

    }
}
