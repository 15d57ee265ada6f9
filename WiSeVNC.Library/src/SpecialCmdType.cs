/*
 * Numbers special command kinds with fixed integer values; zero means unknown.
 */
namespace WiSeVNC.Library {
    public enum SpecialCmdType {
        Unknown = 0,
        InputRule = 1,
        ScreenRule = 3
    }
}
