# mpoView: build, test and start under Mono (see README.md).
EXE = src/bin/Debug/net48/mpoView.exe
TESTS = tests/bin/Debug/net48/mpoView.Tests.dll
RUNNER = $(shell dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe

.PHONY: build test run example
build: stubs/libuser32.so
	dotnet build src/mpoView.csproj

stubs/libuser32.so: stubs/user32.c
	cc -shared -fPIC -o $@ $<

test: stubs/libuser32.so
	dotnet build tests/mpoView.Tests.csproj
	rm -rf tests/bin/home && mkdir -p tests/bin/home
	HOME=$(CURDIR)/tests/bin/home LD_LIBRARY_PATH=$(CURDIR)/stubs xvfb-run -a -s "-screen 0 1024x1280x24" \
		timeout 1200 mono $(RUNNER) $(CURDIR)/$(TESTS) -noappdomain

run: build
	LD_LIBRARY_PATH=$(CURDIR)/stubs mono $(EXE) $(FILE)

example: build
	mcs -out:examples/InstallerHost.exe -r:$(EXE) -r:System.Configuration.Install examples/InstallerHost.cs
	cp $(EXE) examples/
