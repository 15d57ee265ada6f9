using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Puts a viewer's keys, pointer and clipboard text into the Windows desktop through SendInput.
/// Windows only.
/// </summary>
internal static class InputInjector
{
    private const int INPUT_MOUSE = 0;
    private const int INPUT_KEYBOARD = 1;
    private const uint KEYEVENTF_EXTENDEDKEY = 0x1, KEYEVENTF_KEYUP = 0x2, KEYEVENTF_UNICODE = 0x4;
    private const uint MOUSEEVENTF_MOVE = 0x1, MOUSEEVENTF_ABSOLUTE = 0x8000, MOUSEEVENTF_VIRTUALDESK = 0x4000, MOUSEEVENTF_WHEEL = 0x800;
    private const int WHEEL_DELTA = 120;

    /// <summary>Button bits 1, 2 and 4 of the RFB pointer mask: down and up flags.</summary>
    private static readonly uint[,] ButtonFlags = { { 0x2, 0x4 }, { 0x20, 0x40 }, { 0x8, 0x10 } };

    /// <summary>X keysyms of the keys that have no character, with their virtual keys.</summary>
    private static readonly Dictionary<uint, Keys> KeySyms = new Dictionary<uint, Keys>
    {
        { 0xff08, Keys.Back }, { 0xff09, Keys.Tab }, { 0xff0d, Keys.Return }, { 0xff1b, Keys.Escape },
        { 0xff50, Keys.Home }, { 0xff51, Keys.Left }, { 0xff52, Keys.Up }, { 0xff53, Keys.Right }, { 0xff54, Keys.Down },
        { 0xff55, Keys.PageUp }, { 0xff56, Keys.PageDown }, { 0xff57, Keys.End }, { 0xff63, Keys.Insert }, { 0xffff, Keys.Delete },
        { 0xffe1, Keys.LShiftKey }, { 0xffe2, Keys.RShiftKey }, { 0xffe3, Keys.LControlKey }, { 0xffe4, Keys.RControlKey },
        { 0xffe9, Keys.LMenu }, { 0xffea, Keys.RMenu }, { 0xffe7, Keys.LWin }, { 0xffe8, Keys.RWin }, { 0xffeb, Keys.LWin }, { 0xffec, Keys.RWin },
        { 0xff13, Keys.Pause }, { 0xff14, Keys.Scroll }, { 0xff61, Keys.PrintScreen }, { 0xff67, Keys.Apps }, { 0xffe5, Keys.CapsLock }, { 0xff7f, Keys.NumLock },
    };

    /// <summary>X keysyms of the keypad (digits aside), with their virtual keys.</summary>
    private static readonly Dictionary<uint, Keys> KeypadSyms = new Dictionary<uint, Keys>
    {
        { 0xffaa, Keys.Multiply }, { 0xffab, Keys.Add }, { 0xffac, Keys.Separator }, { 0xffad, Keys.Subtract }, { 0xffae, Keys.Decimal }, { 0xffaf, Keys.Divide },
        { 0xff8d, Keys.Return }, { 0xff95, Keys.Home }, { 0xff96, Keys.Left }, { 0xff97, Keys.Up }, { 0xff98, Keys.Right }, { 0xff99, Keys.Down },
        { 0xff9a, Keys.PageUp }, { 0xff9b, Keys.PageDown }, { 0xff9c, Keys.End }, { 0xff9d, Keys.Clear }, { 0xff9e, Keys.Insert }, { 0xff9f, Keys.Delete },
    };

    internal static void Key(uint keysym, bool down)
    {
        Keys key;
        INPUT input = new INPUT { type = INPUT_KEYBOARD };
        input.u.ki.dwFlags = down ? 0 : KEYEVENTF_KEYUP;
        if (keysym >= 0xffbe && keysym <= 0xffc9)
        {
            input.u.ki.wVk = (ushort)(Keys.F1 + (int)(keysym - 0xffbe));
        }
        else if (KeySyms.TryGetValue(keysym, out key))
        {
            input.u.ki.wVk = (ushort)key;
            if (key == Keys.RControlKey || key == Keys.RMenu || (key >= Keys.PageUp && key <= Keys.Down) || key == Keys.Insert || key == Keys.Delete)
            {
                input.u.ki.dwFlags |= KEYEVENTF_EXTENDEDKEY;
            }
        }
        else if (keysym >= 0xffb0 && keysym <= 0xffb9)
        {
            input.u.ki.wVk = (ushort)(Keys.NumPad0 + (int)(keysym - 0xffb0));
        }
        else if (KeypadSyms.TryGetValue(keysym, out key))
        {
            // The keypad's keys are not extended, but for its Enter and Divide.
            input.u.ki.wVk = (ushort)key;
            if (key == Keys.Return || key == Keys.Divide)
            {
                input.u.ki.dwFlags |= KEYEVENTF_EXTENDEDKEY;
            }
        }
        else if (keysym < 0x100 || (keysym & 0xff000000) == 0x01000000)
        {
            // Latin-1 keysyms are their characters; 0x01000000 + n is Unicode character n. The
            // layout's virtual key lets shortcuts such as Ctrl+C work; a character that it types
            // with no key, or only with Ctrl and Alt (AltGr), goes as a Unicode packet.
            char character = (char)(keysym & 0xffff);
            short scan = VkKeyScan(character);
            if (scan != -1 && (scan & 0x0600) == 0)
            {
                input.u.ki.wVk = (ushort)(scan & 0xff);
            }
            else
            {
                input.u.ki.wScan = character;
                input.u.ki.dwFlags |= KEYEVENTF_UNICODE;
            }
        }
        else
        {
            return;
        }
        Send(input);
    }

    /// <summary>
    /// Moves the pointer to the screen point and presses or releases the buttons whose bits
    /// changed; bits 8 and 16 turn the wheel.
    /// </summary>
    internal static void Pointer(int x, int y, byte before, byte now)
    {
        System.Drawing.Rectangle desktop = SystemInformation.VirtualScreen;
        INPUT input = new INPUT { type = INPUT_MOUSE };
        input.u.mi.dx = (x - desktop.Left) * 65535 / Math.Max(desktop.Width - 1, 1);
        input.u.mi.dy = (y - desktop.Top) * 65535 / Math.Max(desktop.Height - 1, 1);
        input.u.mi.dwFlags = MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE | MOUSEEVENTF_VIRTUALDESK;
        for (int b = 0; b < 3; b++)
        {
            if (((before ^ now) & (1 << b)) != 0) input.u.mi.dwFlags |= ButtonFlags[b, (now & (1 << b)) != 0 ? 0 : 1];
        }
        if ((now & 8) != 0 && (before & 8) == 0) { input.u.mi.dwFlags |= MOUSEEVENTF_WHEEL; input.u.mi.mouseData = WHEEL_DELTA; }
        if ((now & 16) != 0 && (before & 16) == 0) { input.u.mi.dwFlags |= MOUSEEVENTF_WHEEL; input.u.mi.mouseData = -WHEEL_DELTA; }
        Send(input);
    }

    /// <summary>
    /// Puts the text on the clipboard, from a thread of its own as the clipboard needs.
    /// </summary>
    internal static void SetClipboard(string text)
    {
        Thread thread = new Thread(() => Clipboard.SetDataObject(text, true));
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
    }

    private static void Send(INPUT input)
    {
        SendInput(1, new[] { input }, Marshal.SizeOf(typeof(INPUT)));
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MOUSEINPUT
    {
        public int dx;
        public int dy;
        public int mouseData;
        public uint dwFlags;
        public uint time;
        public IntPtr dwExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct KEYBDINPUT
    {
        public ushort wVk;
        public ushort wScan;
        public uint dwFlags;
        public uint time;
        public IntPtr dwExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct INPUT
    {
        public int type;
        public INPUTUNION u;
    }

    [StructLayout(LayoutKind.Explicit)]
    private struct INPUTUNION
    {
        [FieldOffset(0)] public MOUSEINPUT mi;
        [FieldOffset(0)] public KEYBDINPUT ki;
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern short VkKeyScan(char character);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern uint SendInput(uint count, INPUT[] inputs, int size);
}
