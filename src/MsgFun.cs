//	The callbacks of the score calls; they are what CallScript takes
global using MsgFun = System.Action;
global using MsgRetFun = System.Action<string[]>;
