using System.Reflection;

[assembly: AssemblyTitle(VelteLor.VersionInfo.AppName)]
