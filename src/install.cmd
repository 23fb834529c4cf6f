@echo off
reg add "HKCU\Software\Classes\*\shell\ShellArchive" /ve /d "ARCHIVE Selected Files" /f
reg add "HKCU\Software\Classes\*\shell\ShellArchive\command" /ve /d "\"%~dp0ShellArchive.exe\" \"%%1\"" /f
