// Stand-in: namespaces the game's scripts import but use nothing from (LuaInterface, NetworkProgram,
// mulova.commons). An empty namespace inside a referenced DLL does not exist for the compiler, so
// src/LoveGirl.csproj compiles this file in itself.
namespace LuaInterface { }
namespace NetworkProgram { }
namespace mulova.commons { }
