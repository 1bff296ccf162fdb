# make build: both parts, the stand-in register and the C stand-ins; make test: the tests;
# make start: TestGalriNex against the stand-in register, at 127.0.0.1:PORT and on the pty TTY.
APP = TestGalriNex/bin/Debug/net48
MODEMLINES = $(CURDIR)/stubs/bin/modemlines.so
PORT = 5025
TTY = /tmp/galrinex-tty

build:
	dotnet build GalriNex.slnx
	gcc -shared -fPIC -o $(MODEMLINES) stubs/modemlines.c -ldl
	gcc -shared -fPIC -o $(APP)/libkernel32.so stubs/kernel32.c

test: build
	LD_PRELOAD=$(MODEMLINES) LD_LIBRARY_PATH=$(CURDIR)/$(APP) xvfb-run -a dotnet test tests --no-build

start: build
	mono stubs/bin/Debug/net48/RegisterStub.exe $(PORT) & stub=$$!; \
	socat pty,link=$(TTY),raw,echo=0 tcp:127.0.0.1:$(PORT),retry=20,interval=0.25 & bridge=$$!; \
	cd $(APP) && LD_PRELOAD=$(MODEMLINES) mono TestGalriNex.exe; \
	kill $$stub $$bridge

.PHONY: build test start
