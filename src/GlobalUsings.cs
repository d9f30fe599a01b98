// 脚本里很多文件没有引用Logic就直接用它的类（ME、L、Task...），或写 LPC.LPCValue：
// 在整个程序里引用它们，与在Unity里和引擎层一起编译时一样
global using Logic;
global using Logic.LPC;
global using LPC = Logic.LPC;
