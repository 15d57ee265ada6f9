using System;
using DaldaLia.Windows;
using Xunit;

namespace WiSeVNC.Tests.DaldaLia
{
    public class RegistryTests
    {
        private const string Root = @"SOFTWARE\WiSeVNC.Tests";

        public RegistryTests()
        {
            TestEnvironment.Prepare();
        }

        [Fact]
        public void KeyUnderLocalMachineKeepsValuesUntilDeleted()
        {
            Registry key = Registry.LocalMachine.Default.CreateSubKey(Root + @"\Server");
            key.SetValue("Port", 5900, DataType.DWord);
            key.SetValue("Name", "Gerät", DataType.REG_SZ);
            key.SetValue("Key", new byte[] { 1, 2, 3 }, DataType.Binary);
            key.SetValue("Start", "2024.03.15.0930", DataType.REG_SZ);
            key.SetValue("Users", new[] { "Gerät", "Zoë" }, DataType.REG_MULTI_SZ);
            Registry.LocalMachine.Default.CreateSubKey(Root + @"\Server\clients").Close();
            key.Close();

            key = Registry.LocalMachine.Default.OpenSubKey(Root + @"\Server");
            Assert.Equal(5900, key.GetValue("Port", 0));
            Assert.Equal("Gerät", key.GetValue("Name", ""));
            Assert.Equal(new byte[] { 1, 2, 3 }, key.GetValue("Key"));
            Assert.Equal(new[] { "Gerät", "Zoë" }, key.GetValue("Users"));
            Assert.Equal(new DateTime(2024, 3, 15, 9, 30, 0), key.GetValue("Start", DateTime.MinValue));
            Assert.Equal(new[] { "Key", "Name", "Port", "Start", "Users" }, Sorted(key.ValueNames.ToArray()));
            Assert.Equal(new[] { "clients" }, key.SubKeyNames.ToArray());
            key.DeleteValue("Name");
            Assert.False(key.IsValue("Name"));
            key.Close();

            Registry.LocalMachine.Default.DeleteSubKey(Root);
            Assert.Null(Registry.LocalMachine.Default.OpenSubKey(Root + @"\Server"));
        }

        [Fact]
        public void GetValueConvertsToTheDefaultsType()
        {
            Registry key = Registry.LocalMachine.Default.CreateSubKey(Root + @"\Convert");
            key.SetValue("Port", 5900, DataType.DWord);
            key.SetValue("Day", "Friday", DataType.String);
            key.SetValue("Text", "x", DataType.String);
            key.SetValue("Flag", 1, DataType.DWord);

            Assert.Equal((ushort)5900, key.GetValue("Port", (ushort)0));
            Assert.Equal(DayOfWeek.Friday, key.GetValue("Day", DayOfWeek.Monday));
            Assert.Equal(DayOfWeek.Monday, key.GetValue("Port", DayOfWeek.Monday));
            Assert.Equal(10, key.GetValue("Text", 10));
            Assert.Equal(1, key.GetValue("Flag", false));
            Assert.Equal(7, key.GetValue("port", 7));
            key.Close();
            Registry.LocalMachine.Default.DeleteSubKey(Root);
        }

        [Fact]
        public void ValueLargerThanTheFirstBufferIsReadWhole()
        {
            byte[] large = new byte[40000];
            new Random(1).NextBytes(large);
            Registry key = Registry.LocalMachine.Default.CreateSubKey(Root + @"\Large");
            key.SetValue("A", large, DataType.Binary);
            key.SetValue("B", 1, DataType.DWord);

            Assert.Equal(large, key.GetValue("A"));
            Assert.Equal(new[] { "A", "B" }, Sorted(key.ValueNames.ToArray()));
            key.Close();
            Registry.LocalMachine.Default.DeleteSubKey(Root);
        }

        [Fact]
        public void CurrentUsersWow64CopyStaysInTheUserHive()
        {
            Registry.CurrentUser.Default.SetValue(Root + @"\Copy", "Port", 5900, DataType.DWord);
            Registry.CurrentUser.CopyToWow64(Root + @"\Copy");

            Assert.Null(Registry.LocalMachine.Default.OpenSubKey(Root + @"\Copy"));
            Assert.Equal(5900, Registry.CurrentUser.Default.GetValue(Root + @"\Copy", "Port", 0));
            Registry.CurrentUser.Default.DeleteSubKey(Root + @"\Copy");
            Registry.CurrentUser.Default.DeleteSubKey(Root);
        }

        private static string[] Sorted(string[] names)
        {
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }
    }
}
