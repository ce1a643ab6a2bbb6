using System;
using System.Windows.Forms;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using VelteLor.MainFormItem;
using VelteLor.Utilities;


namespace VelteLor
{
    internal static class Program
    {
        // Private Variables
        private const string uniqueName = @"Global\AP-415AN_SETUP_TOOL";
        private const string localName = @"Local\AP-415AN_SETUP_TOOL";

        // Public Variables
        public const string TargetModel = "AP-415AN";

        // Mutex
        static private Mutex _mutex;
        static private Mutex _localMutex;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Mutex 생성자의 세번째 인자의 Mutex 획득 가능 여부를 반환
            MutexAccessRule rule = new MutexAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                MutexRights.FullControl,
                AccessControlType.Allow
            );
            MutexSecurity securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(rule);

            bool isAcquireMutex = false;

            // Global Session에서 프로세스 중복 실행 방지 Mutex
            _mutex = new Mutex(false, uniqueName, out isAcquireMutex, securitySettings);

            // Local Session에서 프로세스 중복 실행 방지 Mutex
            _localMutex = new Mutex(false, localName, out isAcquireMutex, securitySettings);

            // Local Session Mutex를 이미 획득한 프로세스가 있다면 응용 프로그램을 종료한다.
            if (_localMutex.WaitOne(0, false) == false)
            {
                _mutex.Close();
                _mutex = null;

                _localMutex.Close();
                _localMutex = null;

                return;
            }

            // The held mutex is never released here, so it lasts until the process exits.
            Application.Run(new MainForm());
        }
    }
}
