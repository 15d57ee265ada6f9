/*
 * Three callback signatures; two carry rule types from the proxy namespace.
 */
using WiSeVNC.Agent.WcfProxy;

public delegate void RectChangedHandler(string value);

public delegate void ClipboardChangedHandler(InputRule rule);

public delegate void InputRuleChangedHandler(ScreenRule rule);
