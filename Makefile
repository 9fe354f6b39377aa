all: bin/Connector.dll bin/example.exe

bin/Connector.dll: src/*.cs
	mkdir -p bin
	mcs -target:library -r:System.Web -r:System.Drawing -out:$@ src/*.cs

bin/example.exe: Example.cs bin/Connector.dll
	mcs -r:System.Web -r:bin/Connector.dll -out:$@ Example.cs

test: all
	tests/run

.PHONY: all test
