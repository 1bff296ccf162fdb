# make build: both parts, the stand-in register and the C stand-ins; make test: the tests.
APP = 002_TestGalriNex/bin/Debug/net48
MODEMLINES = $(CURDIR)/stubs/bin/modemlines.so

build:
	dotnet build GalriNex.slnx
	gcc -shared -fPIC -o $(MODEMLINES) stubs/modemlines.c -ldl

test: build
	LD_PRELOAD=$(MODEMLINES) dotnet test tests --no-build

.PHONY: build test
