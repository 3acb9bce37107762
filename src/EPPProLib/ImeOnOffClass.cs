/*
 * Turns the input method editor on or off for the active window of the calling thread through the
 * Win32 IMM API. setIME gets that window's input context and sets its open status. It releases the
 * context in a finally block, so the context is released even when setting fails.
 */
using System;
using System.Windows.Interop;
using System.Runtime.InteropServices;


namespace EPPProLib
{
    class ImeOnOffClass

    {
        /// ////////////////////////////////////////////////////////////////
        // IMEコントロールするために、DLLをインポート
        ///////////////////////////////////////////////
        [DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();

        /// <summary>指定したウィンドウに関連付けられた入力コンテキストの取得</summary>
        [DllImport("imm32.dll")]
        private static extern IntPtr ImmGetContext(IntPtr hWnd);
        /// <summary>IMEのオン/オフ状態設定</summary>
        [DllImport("Imm32.dll")]
        private static extern bool ImmSetOpenStatus(IntPtr hIMC, bool fOpen);
        /// <summary>IMEのオン/オフ状態確認</summary>
        [DllImport("Imm32.dll")]
        private static extern bool ImmGetOpenStatus(IntPtr hIMC);
        /// <summary>アクティブなウィンドウに入力コンテキストを関連付け、以前に関連付けられていた入力コンテキストを開放</summary>
        [DllImport("Imm32.dll")]
        private static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr Mode);
        /// <summary>指定したウィンドウに関連付けられた入力コンテキストを解放</summary>
        [DllImport("Imm32.dll")]
        public static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);


        ////////////////////////////////////////////////////
        // IME状態セット
        //          mode: True IMEオン / False IMEオフ
        //         Return : True IME状態設定成功
        //                    False IME状態設定失敗

        public static bool setIME(bool mode)
        {
            // GetActiveWindow returns only a window attached to the calling thread's message
            // queue, so a call from a thread without one gets zero and a false result.
            IntPtr hWnd = GetActiveWindow();

            // With no active window there is no input context to change.
            if (hWnd == System.IntPtr.Zero)
            {
                return false;
            }
            IntPtr hIme = System.IntPtr.Zero;
            try
            {
                // A zero context is not released below; the boolean from ImmSetOpenStatus is
                // returned directly as the success flag.
                hIme = ImmGetContext(hWnd);
                if (mode == true)
                {
                    return ImmSetOpenStatus(hIme, true);
                }
                else
                {
                    if (mode == false)
                    {
                        return ImmSetOpenStatus(hIme, false);
                    }
                }
            }
            finally
            {
                if (hIme != System.IntPtr.Zero)
                {
                    ImmReleaseContext(hWnd, hIme);
                }
            }

            return false;
        }
    }
}
